using WeldaNex;
using CodeBase;

namespace BrideZo {
  //https://www.hl7.org/fhir/Conformance-definitions.html#Conformance.rest.resource.interaction
  public class ResourceInteraction {

    //Essential: What operations are supported?
    public TypeRestfulInteraction code;
    //Optional Additional text for the documentation embedded in the meta data. Often explains what operations mean for this resource,
    //e.g. create means create a patient, create a record, submit a claim, etc.
    public string documentation;
  }
}
