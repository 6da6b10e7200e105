/// <summary>
/// Slots of Character.hadConversation; 16 is set by the physical preferences conversation.
/// </summary>
public enum ConvSubjects
{
	candidateMatching = 16
}
