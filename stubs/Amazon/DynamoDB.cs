// Stand-in for Amazon.DynamoDBv2 (document model): tables of documents keyed by their "id",
// kept in the data folder ("dynamodb_<table>.json": {id: {attribute: value}}). Values are strings,
// numbers (double), bools, maps (Dictionary<string, object>) and lists. Get and put answer on a later
// frame. No queries, scans, conditions, capacity or network.
using System;
using System.Collections.Generic;
using Amazon.Runtime;

namespace Amazon.DynamoDBv2
{
	public class AmazonDynamoDBClient
	{
		public AmazonDynamoDBClient(AWSCredentials credentials, RegionEndpoint region) { }
	}

	public class AmazonDynamoDBResult<T>
	{
		public T Result { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public delegate void AmazonDynamoDBCallback<T>(AmazonDynamoDBResult<T> result);
}

namespace Amazon.DynamoDBv2.DocumentModel
{
	public class Document : Dictionary<string, object>
	{
		public Document() { }
		public Document(IDictionary<string, object> values) : base(values) { }
	}

	public class Table
	{
		public const string hashKey = "id";

		string _file;

		Table(string name)
		{
			_file = "dynamodb_" + name + ".json";
		}

		public static Table LoadTable(AmazonDynamoDBClient client, string tableName)
		{
			return new Table(tableName);
		}

		/// <summary>Answers the document with that id, or a null Result when there is none.</summary>
		public void GetItemAsync(string id, AmazonDynamoDBCallback<Document> callback)
		{
			Frames.Later(() =>
			{
				object item;
				Document doc = Store.Read(_file).TryGetValue(id, out item) ? new Document((Dictionary<string, object>)item) : null;
				callback(new AmazonDynamoDBResult<Document> { Result = doc });
			});
		}

		public void PutItemAsync(Document doc, AmazonDynamoDBCallback<Document> callback)
		{
			Document copy = new Document(doc);
			Frames.Later(() =>
			{
				Dictionary<string, object> items = Store.Read(_file);
				items[(string)copy[hashKey]] = copy;
				Store.Write(_file, items);
				if (callback != null)
					callback(new AmazonDynamoDBResult<Document> { Result = copy });
			});
		}
	}
}
