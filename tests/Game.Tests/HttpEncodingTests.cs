using Xunit;

// The encoding that every request and reply of HttpConnection goes through.
public class HttpEncodingTests
{
	[Fact]
	public void AesRoundTripWithTheSharedKeyGivesTheTextBackAndIsUrlSafe()
	{
		string json = "{\"user_id\":12,\"name\":\"テスト\"}";
		string enc = AesUtil.Encrypt(json, HttpConnection.AES_KEY);
		Assert.Matches("^[A-Za-z0-9*,-]+$", enc);
		Assert.Equal(json, AesUtil.Decrypt(enc, HttpConnection.AES_KEY));
	}
}
