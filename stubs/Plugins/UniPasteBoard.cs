// Stand-in for the UniPasteBoard plug-in (the OS clipboard): a clipboard kept in memory.
public static class UniPasteBoard
{
	static string clip = "";
	public static void SetClipBoardString(string text) { clip = text; }
	public static string GetClipBoardString() { return clip; }
}
