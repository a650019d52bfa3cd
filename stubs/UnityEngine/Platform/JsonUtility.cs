// Stand-in for Unity's JsonUtility on Newtonsoft.Json, with Unity's serializer field rules (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityFieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
		};

		/// <summary>
		/// Unity throws for types derived from UnityEngine.Object and accepts no top-level arrays
		/// or primitives; here any T goes straight to Newtonsoft without those checks.
		/// </summary>
		public static T FromJson<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, settings);
		}

		// Unity's rules: instance fields (inherited too) that are public or [SerializeField], not [NonSerialized], not readonly,
		// of a serializable type; no properties; engine base classes contribute nothing; null is written as a default value.
		class UnityFieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				var chain = new List<Type>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					if (!(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly))
					{
						chain.Insert(0, t);
					}
				}
				var members = new List<MemberInfo>();
				foreach (Type t in chain)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType, true))
						{
							members.Add(f);
						}
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				p.Ignored = false;
				p.ValueProvider = new NoNullProvider(p.ValueProvider, ((FieldInfo)member).FieldType);
				return p;
			}

			static bool Serializable(Type t, bool allowList)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				{
					return true;
				}
				if (allowList && t.IsArray && t.GetArrayRank() == 1)
				{
					return Serializable(t.GetElementType(), false);
				}
				if (allowList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					return Serializable(t.GetGenericArguments()[0], false);
				}
				if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericType)
				{
					return false;
				}
				return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
			}
		}

		class NoNullProvider : IValueProvider
		{
			readonly IValueProvider inner;
			readonly Type type;

			public NoNullProvider(IValueProvider inner, Type type)
			{
				this.inner = inner;
				this.type = type;
			}

			public void SetValue(object target, object value)
			{
				inner.SetValue(target, value);
			}

			public object GetValue(object target)
			{
				object v = inner.GetValue(target);
				if (v != null)
				{
					return v;
				}
				if (type == typeof(string))
				{
					return "";
				}
				return type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type, true);
			}
		}
	}
}
