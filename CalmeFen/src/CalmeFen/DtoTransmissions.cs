using WeldaNex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace CalmeFen {
  internal class DtoTransmissions {

    ///<summary>For keeping track of previously received transmissions. Transmission numbers are just datetimestamps as longs.</summary>
    private static Dictionary<long, DateTime> _dictReceivedTransmissions = new Dictionary<long, DateTime>();

    private static DateTime _dateTimeOfLastTransmissionClean = DateTime.Now;

    private static object _lockReceivedTransmissions = new object();

    ///<summary>Checks if the given transmission has previously been processed. If the transmission has not previously been processed, ReceivedTransmissionDict is updated to include the given transmission and it returns otherwise it throws an exception. Note that the transmission must have a transmissionNum not equal to 0 for this check to have any effect otherwise it will return.</summary>
    public static void CheckReceivedTransmissions(DataTransferObject dto) {
      if(dto.TransmissionNum == 0) {
        return;
      }
      lock(_lockReceivedTransmissions) {
      //Periodically check for old entries in the _dictReceivedTransmissions and remove them.
      if((DateTime.Now - _dateTimeOfLastTransmissionClean).TotalHours >= 1) {
        foreach(var kvp in _dictReceivedTransmissions.Where(kvp => (DateTime.Now - kvp.Value).TotalHours >= 24).ToList()) {
          //Remove all transmissions that are older than 24 hours.
          _dictReceivedTransmissions.Remove(kvp.Key);
        }
        _dateTimeOfLastTransmissionClean = DateTime.Now;
      }
      //This following section controls what will happen if a transmissionNum is resent.
      if(!_dictReceivedTransmissions.ContainsKey(dto.TransmissionNum)) {
        _dictReceivedTransmissions[dto.TransmissionNum] = DateTime.Now;
        return;
      }
      //The transmission has already been received so inform HQ and throw an exception.
      _dictReceivedTransmissions[dto.TransmissionNum] = DateTime.Now;
      }
      StringBuilder strbuild = new StringBuilder();
      using(XmlWriter writer = XmlWriter.Create(strbuild,WeldaNex.WebServiceSerializer.WebSerializer.CreateXmlWriterSettings(true))) {
        writer.WriteStartElement("ReceivedTransmission");
        writer.WriteStartElement("DuplicateTransmissionNum");
        writer.WriteString(dto.TransmissionNum.ToString());
        writer.WriteEndElement();
        writer.WriteStartElement("MethodName");
        writer.WriteString(dto.MethodName);
        writer.WriteEndElement();
        writer.WriteEndElement();
      }
      string xmlText = PayloadHelper.CreatePayload(strbuild.ToString(), eServiceCode.UpdateService);
      WebServiceMainHQProxy.GetWebServiceMainHQInstance("DuplicateTransmissionNumber").ProcessEConnectorFailoverAsync(xmlText);
      throw new Exception("The transmission number has already been received: "+dto.TransmissionNum);
    }
  }
}
