/*
 * Serializable table row type keyed by WebPaymentNum, with a shallow Clone.
 */
using CodeBase;
using WeldaNex;
using System;
using System.Reflection.Emit;
using System.Resources;
using WeldaNex.Crud;    using CodeBase;   using System.Xml.Serialization;

namespace CalmeFen {
	[Serializable()]
	[TableTypeWebCore(HasJavaTableType = false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
	public class WebPayment:TableBaseTransmit {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true)]
		public long WebPaymentNum;

		/// <summary>
		/// Returns a shallow copy, so any reference-typed fields still point to the same objects.
		/// </summary>
		public WebPayment Clone() {
			return (WebPayment)this.MemberwiseClone();
		}
	}
}
