// Stand-in for the AWS SDK for Unity's core (Amazon, Amazon.Runtime): regions, the credentials base,
// the callback and result types of the asynchronous calls, and the SDK's main-thread dispatch (here:
// answers on a later frame of the engine, from a hidden object). Keeps its data in files in
// Application.persistentDataPath (see each service). It does not sign or send anything: no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

		public string SystemName { get; private set; }

		RegionEndpoint(string name)
		{
			SystemName = name;
		}
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials { }

	public class AmazonWebServiceRequest { }
	public class AmazonWebServiceResponse { }

	public class AsyncOptions { }

	public class AmazonServiceResult<TRequest, TResponse>
	{
		public TRequest Request { get; internal set; }
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
		public object state { get; internal set; }
	}

	public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);


	/// <summary>The stand-in's files in the data folder, as JSON of plain values (objects, arrays, strings, numbers, bools).</summary>
	static class Store
	{
		public static string PathOf(string name)
		{
			return Path.Combine(Application.persistentDataPath, name);
		}

		public static Dictionary<string, object> Read(string name)
		{
			string path = PathOf(name);
			if (!File.Exists(path))
				return new Dictionary<string, object>();
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				return (Dictionary<string, object>)Convert(doc.RootElement);
		}

		public static void Write(string name, Dictionary<string, object> data)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(PathOf(name), JsonSerializer.Serialize(data));
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray())
						l.Add(Convert(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
