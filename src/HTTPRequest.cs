/// <summary>
/// Holds a single static cookie string, shared class-wide and initially null.
/// </summary>
public class HTTPRequest
{
	static string cookie = null;
}
