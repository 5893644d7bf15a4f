// Tags of the story script's message commands (S1211)
public static class CMessage
{
	public static class CommandTag
	{
		public const string TUTORIAL = "TUTORIAL";
	}
}
