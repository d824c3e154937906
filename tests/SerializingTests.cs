/*
 * Checks that the serializers in CalmeFen.Serializing, aaGeneralTypes and one Crud class read back
 * what they write. Each test writes an object, reads the result back and compares its fields. The
 * text constant is shared so that every test uses the same hard characters. Null objects and null
 * lists also go through the same write-then-read path.
 */
using System;
using System.Collections.Generic;
using CalmeFen.Serializing;
using Xunit;

namespace Tests {
	public class SerializingTests {
		/// <summary>
		/// Holds both XML markup characters and both quote kinds, plus CRLF, a bare CR, a tab,
		/// U+0001 and a private-use character. The equality checks fail if the serializer changes
		/// line endings or drops any character.
		/// </summary>
		private const string _text="<b>A & B</b> \"quoted\" 'single'\r\nnext line\rcr only\ttab\u0001\uE000end";

		///<summary>Text with markup characters, quotes, line breaks and a control character reads back exactly through the generated Clinic serializer.</summary>
		[Fact]
		public void Clinic_RoundTripsText() {
			// SchedNote mixes CRLF with a bare LF. SmsMonthlyLimit is a fractional double, and
			// IsHidden is set to true rather than its default, so reading back a default value
			// would not pass.
			WeldaNex.Clinic clinic=new WeldaNex.Clinic { ClinicNum=7,Description=_text,Address="1 Main St.",SchedNote="line1\r\nline2\n",SmsMonthlyLimit=12.5,IsHidden=true };
			// With WeldaNex not imported, the bare name Clinic resolves to the serializer class in
			// CalmeFen.Serializing. The data type therefore needs its full name.
			WeldaNex.Clinic clinicRead=Clinic.Deserialize(Clinic.Serialize(clinic));
			Assert.Equal(7,clinicRead.ClinicNum);
			Assert.Equal(_text,clinicRead.Description);
			Assert.Equal("1 Main St.",clinicRead.Address);
			Assert.Equal("line1\r\nline2\n",clinicRead.SchedNote);
			Assert.Equal(12.5,clinicRead.SmsMonthlyLimit);
			Assert.True(clinicRead.IsHidden);
			// Serializing null must give text that deserializes back to null for each of these
			// three types.
			Assert.Null(Clinic.Deserialize(Clinic.Serialize(null)));
			Assert.Null(LabCase.Deserialize(LabCase.Serialize(null)));
			Assert.Null(MonitoredService.Deserialize(MonitoredService.Serialize(null)));
		}

		///<summary>Lists of rows and of values go through aaGeneralTypes, also nested inside a row (Operatory's list of def nums).</summary>
		[Fact]
		public void AaGeneralTypes_RoundTripsLists() {
			List<WeldaNex.Clinic> listClinics=new List<WeldaNex.Clinic> { new WeldaNex.Clinic { ClinicNum=1,Description=_text },new WeldaNex.Clinic { ClinicNum=2,Description="" } };
			// The two clinics differ in number and description. This checks that order and
			// per-item fields survive the list wrapper.
			List<WeldaNex.Clinic> listRead=aaGeneralTypes.DeserializeList<WeldaNex.Clinic>(aaGeneralTypes.SerializeList(listClinics));
			Assert.Equal(2,listRead.Count);
			Assert.Equal(_text,listRead[0].Description);
			Assert.Equal(2,listRead[1].ClinicNum);
			List<string> listStrings=new List<string> { _text,"","x" };
			// Assert.Equal on two lists compares them item by item, so the empty string in the
			// middle must stay an empty string.
			Assert.Equal(listStrings,aaGeneralTypes.DeserializeList<string>(aaGeneralTypes.SerializeList(listStrings)));
			// A null list is written so that it reads back as an empty list, not as null.
			Assert.Empty(aaGeneralTypes.DeserializeList<long>(aaGeneralTypes.SerializeList<long>(null)));
			// OpName carries angle brackets, and the row nests a List of longs, so a list is
			// written inside a row.
			WeldaNex.Operatory op=new WeldaNex.Operatory { OperatoryNum=3,OpName="Op <1>",ListWSNPAOperatoryDefNums=new List<long> { 5,6 },IsHygiene=true };
			WeldaNex.Operatory opRead=Operatory.Deserialize(Operatory.Serialize(op));
			Assert.Equal(new List<long> { 5,6 },opRead.ListWSNPAOperatoryDefNums);
			Assert.Equal("Op <1>",opRead.OpName);
			Assert.True(opRead.IsHygiene);
			Assert.Equal(WeldaNex.ListenerServiceType.ListenerServiceProxy,aaGeneralTypes.DeserializePrimitiveOrThrow<WeldaNex.ListenerServiceType>(aaGeneralTypes.SerializePrimitive(WeldaNex.ListenerServiceType.ListenerServiceProxy)));
			// Assert.Throws needs exactly Exception, not a subtype. An "<Error>" element in place
			// of a value must raise that exception.
			Assert.Throws<Exception>(() => aaGeneralTypes.DeserializePrimitiveOrThrow<long>("<Error>no key</Error>"));
		}

		///<summary>A row's first field, an afternoon time and the dates of a Crud's table read back as written.</summary>
		[Fact]
		public void Rows_RoundTripFirstFieldTimesAndDates() {
			WeldaNex.EmailAttach attachRead=EmailAttach.Deserialize(EmailAttach.Serialize(new WeldaNex.EmailAttach { EmailAttachNum=4,EmailMessageNum=9,DisplayedFileName="x-ray.pdf" }));
			Assert.Equal((4L,9L,"x-ray.pdf"),(attachRead.EmailAttachNum,attachRead.EmailMessageNum,attachRead.DisplayedFileName));
			// Hour 15 lies past noon, so a format that kept only a 12-hour clock would not compare
			// equal. The AddHours(-4) value gives the morning time 11:09:26.
			DateTime dateTime=new DateTime(2026,3,14,15,9,26);
			CalmeFen.TableTypes.SMSMTReceipt receiptRead=SMSMTReceipt.Deserialize(SMSMTReceipt.Serialize(new CalmeFen.TableTypes.SMSMTReceipt { DateTimePatRcv=dateTime,DateTimeVendorSent=dateTime.AddHours(-4) }));
			Assert.Equal((dateTime,dateTime.AddHours(-4)),(receiptRead.DateTimePatRcv,receiptRead.DateTimeVendorSent));
			// Goes through a DataTable (ListToTable, then TableToList) instead of text.
			// DateCreated is a date with no time part.
			CalmeFen.TableTypes.FHIRAPIKey keyRead=CalmeFen.Crud.FHIRAPIKeyCrud.TableToList(CalmeFen.Crud.FHIRAPIKeyCrud.ListToTable(
				new List<CalmeFen.TableTypes.FHIRAPIKey> { new CalmeFen.TableTypes.FHIRAPIKey { APIKey="k",DateCreated=dateTime.Date } }))[0];
			Assert.Equal(dateTime.Date,keyRead.DateCreated);
		}
	}
}
