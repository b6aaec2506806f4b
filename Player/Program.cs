// The start (filled in by the start issue).
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
