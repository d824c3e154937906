using Newtonsoft.Json.Serialization;
using System;
using System.Reflection;

namespace BrideZo {
	/// <summary>
	/// Drops fields from JSON output when they hold a value meaning unset: a string equal to one
	/// fixed value, an enum member marked JsonIgnore, DateTime.MinValue, or a negative number on a
	/// member marked ExcludeIfNegative.
	/// </summary>
	public class FHIRContractResolver:DefaultContractResolver {
		protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization) {
			//Exclude dates that are DateTime.MinValue.
			//Exclude integers that are "ExcludeIfNegative" and negative.
			//Exclude enums that are marked as json ignore.
			JsonProperty property=base.CreateProperty(member,memberSerialization);
			if(property.PropertyType==typeof(string)) {
				// The value is read again on every serialization through reflection; members that
				// are neither fields nor properties are always written.
				property.ShouldSerialize=obj => {
					object val;
					if(member is FieldInfo) {
						val=((FieldInfo)member).GetValue(obj);
					}
					else if(member is PropertyInfo) {
						val=((PropertyInfo)member).GetValue(obj);
					}
					else {
						return true;
					}
					if((string)val==StringDecryptor122.Decrypt(1145376231, 1544200991, 1306867869)) {
						return false;
					}
					return true;
				};
			}
			else if(property.PropertyType.IsEnum) {
				property.ShouldSerialize=obj => {
					Type memberType;
					object val;
					if(member is FieldInfo) {
						memberType=((FieldInfo)member).FieldType;
						val=((FieldInfo)member).GetValue(obj);
					}
					else if(member is PropertyInfo) {
						memberType=((PropertyInfo)member).PropertyType;
						val=((PropertyInfo)member).GetValue(obj);
					}
					else {
						return true;
					}
					// Looks up the enum member by its name, so a value with no named member (for
					// example a cast integer or a flags combination) would make GetMember return
					// no entries.
					Object[] attributes=memberType.GetMember(val.ToString())[0].GetCustomAttributes(typeof(FHIRSerializerAttribute),true);
					if(attributes.Length==0) {
						return true;
					}
					return !((FHIRSerializerAttribute)attributes[0]).JsonIgnore;
				};
			}
			else if(property.PropertyType==typeof(DateTime)) {
				property.ShouldSerialize=obj => {
					object val;
					if(member is FieldInfo) {
						val=((FieldInfo)member).GetValue(obj);
					}
					else if(member is PropertyInfo) {
						val=((PropertyInfo)member).GetValue(obj);
					}
					else {
						return true;
					}
					if((DateTime)val==DateTime.MinValue) {
						return false;
					}
					return true;
				};
			}
			//We can only use the ExcludeIfNegative attribute when we know we're working with numeric types. To make it easier, we have a function to set up the predicate used in this check.
			else if(IsTypeNumeric(property.PropertyType)) {
				property.ShouldSerialize=obj => {
					object val;
					if(member is FieldInfo) {
						val=((FieldInfo)member).GetValue(obj);
					}
					else if(member is PropertyInfo) {
						val=((PropertyInfo)member).GetValue(obj);
					}
					else {
						return true;
					}
					//If this value is negative and we don't want to include negative values, then check if the FHIRSerializerAttribute class marks this to always serialize.
					if(!IsNumericPosOrZero(property.PropertyType,val)) {
						// Only the first FHIRSerializerAttribute is read; members without one keep
						// negative values.
						Object[] attributes=member.GetCustomAttributes(typeof(FHIRSerializerAttribute),true);
						if(attributes.Length==0) {
							return true;
						}
						return !((FHIRSerializerAttribute)attributes[0]).ExcludeIfNegative;
					}
					return true;
				};
			}
			return property;
		}

		///<summary>Returns true if the value is positive or equal to: 0.</summary>
		private bool IsNumericPosOrZero(Type type,object val) {
			if(type==typeof(sbyte) && (sbyte)val>=(sbyte)0) { //-128-127 signed
				return true;
			}
			if(type==typeof(short) && (short)val>=(short)0) { //-32768-32767 signed
				return true;
			}
			if(type==typeof(int) && (int)val>=(int)0) { //-2147483648-2147483647 signed
				return true;
			}
			if(type==typeof(long) && (long)val>=(long)0) { //-9223372036854775808-9223372036854775807 signed
				return true;
			}
			if(type==typeof(float) && (float)val>=(float)0) { //positive and negative ranges accross values, not specifying.
				return true;
			}
			if(type==typeof(double) && (double)val>=(double)0) { //positive and negative ranges accross values, not specifying.
				return true;
			}
			if(type==typeof(decimal) && (decimal)val>=decimal.Zero) { //positive and negative ranges accross values, not specifying.
				return true;
			}
			return false;
		}

		///<summary>Returns true if the type is numeric.</summary>
		private bool IsTypeNumeric(Type type) {
			return type==typeof(sbyte)
				|| type==typeof(short)
				|| type==typeof(int)
				|| type==typeof(long)
				|| type==typeof(float)
				|| type==typeof(double)
				|| type==typeof(decimal);
		}
	}
}
