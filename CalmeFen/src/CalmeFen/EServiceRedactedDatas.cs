/*
 * Inserts an EServiceRedactedData row, routing the call through Meth when running as a web client
 * and otherwise inserting directly through the Crud layer.
 */
using System.Reflection;
using DataConnectionBase;
using CalmeFen.Crud;
using WeldaNex;

namespace CalmeFen {
	public class EServiceRedactedDatas{

		#region Insert
		public static long Insert(CalmeFen.TableTypes.EServiceRedactedData eServiceRedactedData){
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				// The key from Meth is stored on the passed object as well as returned.
				eServiceRedactedData.EServiceRedactedDataNum=Meth.GetLong(MethodBase.GetCurrentMethod(),eServiceRedactedData);
				return eServiceRedactedData.EServiceRedactedDataNum;
			}
			return CalmeFen.Crud.EServiceRedactedDataCrud.Insert(eServiceRedactedData);
		}
		#endregion
	}

}
