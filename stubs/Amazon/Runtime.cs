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

	public class AsyncOptions { }

	public class AmazonServiceResult<TRequest, TResponse>
	{
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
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
			return (Dictionary<string, object>)PlainJson.Parse(File.ReadAllText(path));
		}

		public static void Write(string name, Dictionary<string, object> data)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(PathOf(name), JsonSerializer.Serialize(data));
		}
	}
}
