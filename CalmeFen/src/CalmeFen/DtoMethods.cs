using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalmeFen.Serializing;

namespace CalmeFen {
	///<summary>Runs the method a DataTransferObject names ("Class.Method", a public static method of a class in CalmeFen) with the dto's parameters, and serializes results
	///of the objects it returns.</summary>
	public class DtoMethods {
		///<summary>Calls the method and returns its result (null for void). The dto's Credentials go first when the method takes them. Methods that their DtoIgnoreWebCore
		///attribute keeps from C# callers, and methods that are not found, throw.</summary>
		public static object ProcessDtoObject(DataTransferObject dto) {
			string[] arrayNames=(dto.MethodName??"").Split('.');
			if(arrayNames.Length!=2) {
				throw new NotSupportedException("Method name must be Class.Method: "+dto.MethodName);
			}
			Type type=typeof(DtoMethods).Assembly.GetType("CalmeFen."+arrayNames[0]);
			List<object> listArgs=(dto.Params??new List<DtoObject>()).Select(x => x.Obj).ToList();
			MethodInfo method=type?.GetMethods(BindingFlags.Public|BindingFlags.Static).FirstOrDefault(x => x.Name==arrayNames[1] && IsMatch(x.GetParameters(),listArgs));
			if(method==null) {
				throw new NotSupportedException("Method not found: "+dto.MethodName);
			}
			DtoIgnoreWebCoreAttribute attribute=method.GetCustomAttribute<DtoIgnoreWebCoreAttribute>();
			if(attribute!=null && !DtoIgnoreWebCoreAttribute.AllowCSharp(attribute.Ignore)) {
				throw new NotSupportedException("Method is not available to the web service: "+dto.MethodName);
			}
			ParameterInfo[] arrayParams=method.GetParameters();
			if(arrayParams.Length==listArgs.Count+1) {
				listArgs.Insert(0,dto.Credentials);
			}
			try {
				return method.Invoke(null,listArgs.ToArray());
			}
			catch(TargetInvocationException ex) {
				throw ex.InnerException;
			}
		}

		///<summary>The method takes the arguments, with or without Credentials in front.</summary>
		private static bool IsMatch(ParameterInfo[] arrayParams,List<object> listArgs) {
			int offset=arrayParams.Length-listArgs.Count;
			if(offset==1 && arrayParams[0].ParameterType!=typeof(Credentials) || offset!=0 && offset!=1) {
				return false;
			}
			for(int i=0;i<listArgs.Count;i++) {
				Type paramType=arrayParams[i+offset].ParameterType;
				if(listArgs[i]==null ? paramType.IsValueType : !paramType.IsInstanceOfType(listArgs[i])) {
					return false;
				}
			}
			return true;
		}

		///<summary>The result as XML: by the serializer of CalmeFen.Serializing named objectType when it has a Serialize method for it, else as aaGeneralTypes writes values.</summary>
		public static string CallClassSerializer(string objectType,object obj) {
			MethodInfo serialize=typeof(DtoMethods).Assembly.GetType("CalmeFen.Serializing."+objectType)?.GetMethods(BindingFlags.Public|BindingFlags.Static)
				.FirstOrDefault(x => x.Name=="Serialize" && x.GetParameters().Length==1 && (obj==null || x.GetParameters()[0].ParameterType.IsInstanceOfType(obj)));
			if(serialize!=null) {
				return (string)serialize.Invoke(null,new[] { obj });
			}
			return aaGeneralTypes.SerializeForCSharp(objectType,obj);
		}
	}
}
