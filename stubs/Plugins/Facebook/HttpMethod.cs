// Stand-in for the Facebook SDK's HttpMethod (sign-in service): the Graph request kinds the game sends.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST
	}
}
