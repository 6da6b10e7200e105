// Stand-in for the Facebook Unity SDK's HttpMethod (the graph call's method).
public enum HttpMethod
{
	GET
}
