/*
 * Adapts the generic read controller to Organization resources: the Organization permission guards
 * reads, and both single-id lookup and parameter search are delegated unchanged to the
 * Organizations data class.
 */
using CodeBase;
using DataConnectionBase;
using BrideZo.DataInterface;
using WeldaNex;
using System.Collections.Generic;

namespace BrideZo
{
	public class OrganizationController:FHIRReadController<Organization>
	{
		protected override APIPermission ReadPermission => APIPermission.Organization;

		protected override Organization GetOneResource(string id,SerializableDictionary<string,string> urlParams)
		{
			return Organizations.FindOneOrganization(id);
		}
		protected override List<Organization> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams)
		{
			return Organizations.GetOrganizationsFromSearch(urlParams);
		}
	}
}
