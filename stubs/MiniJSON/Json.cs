// Stand-in for the MiniJSON library: Json.Serialize only (handed on to System.Text.Json), for the dictionaries, lists,
// strings, numbers, booleans and nulls the game passes. No Deserialize.
namespace MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return System.Text.Json.JsonSerializer.Serialize(obj);
		}
	}
}
