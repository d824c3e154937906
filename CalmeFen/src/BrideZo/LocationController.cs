/*
 * Adapts the generic read controller to Location resources: the Providers permission guards reads,
 * one location is found by its string id, and searches hand the URL parameters to Locations.
 */
using CodeBase;
using DataConnectionBase;
using BrideZo.DataInterface;
using WeldaNex;
using System.Collections.Generic;

namespace BrideZo
{
	public class LocationController:FHIRReadController<Location>
	{
		public LocationController()
		{

		}

		protected override APIPermission ReadPermission => APIPermission.Providers;

		protected override Location GetOneResource(string id,SerializableDictionary<string,string> urlParams)
		{
			return Locations.FindOneLocation(id);
		}

		protected override List<Location> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams)
		{
			return Locations.GetLocationsFromSearch(urlParams);
		}

	}
}
