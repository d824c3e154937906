using System.Collections.Generic;
using System.Web;
using CalmeFen.Serializing;

namespace CalmeFen
{
    public partial class DtoObject
    {
        
        public string TypeName;
        public object Obj;

        public string ObjSerialized;

        public static List<DtoObject> ConstructDtoParams(List<string> listParamTypes, List<object> listObjs)
        {
            //We'll assume listParamTypes and listObjs are the same size and each of the strings map to the obj name.
            List<DtoObject> retVal = new List<DtoObject>();
            if(listParamTypes.Count == 0) {
                return retVal;
            }
            for(int i = 0; i < listObjs.Count; i++) {
                retVal.Add(new DtoObject(listObjs[i], listParamTypes[i]));
            }
            return retVal;
        }

        public string GetSerializedString()
        {
            return aaGeneralTypes.SerializeForCSharp(this.TypeName, Obj);
        }

    }
}
