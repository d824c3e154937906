/*
 * Static wrappers that hand employee contact rows straight to EmployeeContactCrud to read all,
 * insert, update or delete, adding no checks of their own.
 */
using System.Collections.Generic;
using WeldaNex;
using WeldaNex.Crud;
using System.Linq;
using CalmeFen.TableTypes;
using CalmeFen.Crud;

namespace CalmeFen {
	public class EmployeeContacts {
		
		public static List<EmployeeContact> GetAll() {
			// The query has no WHERE or ORDER BY, so every row comes back in no set order.
			return EmployeeContactCrud.SelectMany("SELECT * FROM employeecontact");
		}
		
		public static long Insert(EmployeeContact employeeContact) {
			return EmployeeContactCrud.Insert(employeeContact);
		}
	
		public static void Update(EmployeeContact employeeContact) {
			EmployeeContactCrud.Update(employeeContact);
		}
	
		public static void Delete(long employeeContactNum) {
			EmployeeContactCrud.Delete(employeeContactNum);
		}
	}
}
