using Newtonsoft.Json;

namespace BrideZo
{
  //https://www.hl7.org/fhir/references.html#Reference
  public partial class Reference
  {

    //Essential: Literal reference, Relative, internal or absolute URL
    public string reference;
    //Optional: Text alternative for the resource
    public string display;

    /// <summary>
    /// Both fields start as null, which leaves Id and ReferenceType to whatever SearchReference
    /// yields for a null reference.
    /// </summary>
    public Reference()
    {
      this.reference = null;
      this.display = null;
    }

    public Reference(string reference, string display)
    {
      this.reference = reference;
      this.display = display;
    }

    /// <summary>
    /// This is derived rather than serialized. The reference string is parsed again on every
    /// access, so it always reflects the current field.
    /// </summary>
    [JsonIgnore]
    public string Id
    {
      get
      {
        //Because these references will always be absolute or relative references, we can just pass them directly into the SearchReference.
        SearchReference searchRef = new SearchReference("reference", reference);
        return searchRef.Id;
      }
    }

    [JsonIgnore]
    public ResourceType ReferenceType
    {
      get
      {
        SearchReference searchRef = new SearchReference("reference", reference);
        return searchRef.ReferenceType;
      }
    }
  }
}
