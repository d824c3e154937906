/*
 * Declares RestOperation, an empty class with no fields or methods.
 */
namespace BrideZo
{
  public class RestOperation
  {
  }
}
