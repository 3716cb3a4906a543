/// <summary>
/// Addresses of the game's services.
/// </summary>
public static class sdk {
  // the exchange-code service: the code is appended (the stand-in in stubs/CodeServer)
  public static string codeurl = "http://localhost:8642/code/";
}
