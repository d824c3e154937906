/*
 * An empty type with no fields, so only its attribute settings set it apart.
 */
using WeldaNex;

namespace CalmeFen.TableTypes{
	[TableTypeWebCore(HasJavaTableType = false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class CdtRP{
	}
}
