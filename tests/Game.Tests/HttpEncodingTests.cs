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

	[Fact]
	public void DecryptWithAnotherKeyHandsTheInputBack()
	{
		string enc = AesUtil.Encrypt("{}", HttpConnection.AES_KEY);
		Assert.Equal(enc, AesUtil.Decrypt(enc, "0123456789abcdef"));
	}
}
