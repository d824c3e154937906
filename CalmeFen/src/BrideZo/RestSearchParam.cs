using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrideZo
{
  //https://www.hl7.org/fhir/conformance-definitions.html#Conformance.rest.resource.searchParam
  public class RestSearchParam
  {

    //Essential: Name of search parameter
    public string name;
    //Optional Source of definition for parameter
    public string definition;
    //Essential: number | date | string | token | reference | composite | quantity | uri
    public SearchParamType type;
    //Optional Server-specific usage
    public string documentation;
    //Optional Types of resource (if a resource reference)
    public List<ResourceType> target;
    //Optional missing | exact | contains | not | text | in | not-in | below | above | type | identifier | ofType
    public List<SearchModiferCode> modifier;
    //Optional Chained names supported
    public List<string> chain;
  }
}
