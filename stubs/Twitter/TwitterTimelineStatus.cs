// Stand-in for the Twitter SNS plugin's TwitterTimelineStatus (one status of a timeline).
public class TwitterTimelineStatus
{
	public string id;
	public string dateCreated;
	public string text;
}
