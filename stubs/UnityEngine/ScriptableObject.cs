// Stand-in for UnityEngine.ScriptableObject and TextAsset: data assets made by the Resources loader from
// JSON (ScriptableObject) or from a .bytes/.txt file (TextAsset). Does not: CreateInstance, OnEnable on load.
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		internal byte[] data;

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		public string text { get { return Encoding.UTF8.GetString(data); } }
	}
}
