// Stand-in for the Twitter SNS plugin's TwitterSNS: posting an image raises the agent's posted event.
public class TwitterSNS
{
	static TwitterSNS instance;

	public static TwitterSNS Instance()
	{
		if (instance == null) {
			instance = new TwitterSNS();
		}
		return instance;
	}

	public void PostImage(byte[] image)
	{
		System.Console.WriteLine("Twitter: post image, " + (image == null ? 0 : image.Length) + " bytes");
		if (image == null || image.Length == 0) {
			TwitterSNSAgent.RaiseFailedToPostImage("No image to post");
		}
		else {
			TwitterSNSAgent.RaiseImagePosted();
		}
	}
}
