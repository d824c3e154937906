using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrideZo
{
  //https://www.hl7.org/fhir/conformance-definitions.html#Conformance.rest.resource
  public class RestResource
  {

    //Essential: A resource type that is supported
    public ResourceType type;
    //Optional Base System profile for all uses of resource
    public Resource profile;
    //Optional What operations are supported?
    public List<ResourceInteraction> interaction; //history-type | create | search-type
    //Optional True if the server supports a completely versioned scheme for resources
    public ResourceVersionPolicy versioning; //The version of the resource returned in the metadata/Conformance is different between the 'create' operation vs. a 'vread' operation so versioning is not applicable.
    //Optional Whether vRead can return past versions
    public bool readHistory;
    //Optional If allows/uses update to a new location
    public bool updateCreate;
    //Optional False | True*
    public bool conditionalCreate;
    //Optional True if conditional update is supported
    public bool conditionalUpdate;
    //Optional
    public ConditionalDeleteStatus conditionalDelete;
    //Optional
    public List<string> searchInclude;
    //Optional
    public List<string> searchRevInclude;
    //Optional
    public List<RestSearchParam> searchParam;
  }
}
