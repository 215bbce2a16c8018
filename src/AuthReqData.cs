/// <summary>
/// The body of login/login: the login kind (LoginKind as a number), the username and password of
/// the route, and what else it signs in with (a code, a token or a session id).
/// </summary>
public class AuthReqData
{
	public int kind;
	public string username;
	public string password;
	public string userData;

	public AuthReqData(int kind, string username, string password, string userData) {
		this.kind = kind;
		this.username = username;
		this.password = password;
		this.userData = userData;
	}
}
