// Stand-in for Amazon.CognitoIdentity: identity-pool credentials whose identity id is made once and
// kept in the data folder (file "cognito_identity"). It does not reach the identity service, link
// logins or hand out real keys.
using System;
using System.IO;
using Amazon.Runtime;

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials : AWSCredentials
	{
		public RegionEndpoint Region { get; private set; }

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			Region = region;
		}

		public string GetIdentityId()
		{
			string path = Store.PathOf("cognito_identity");
			if (!File.Exists(path))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, Region.SystemName + ":" + Guid.NewGuid().ToString());
			}
			return File.ReadAllText(path);
		}
	}
}
