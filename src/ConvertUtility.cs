using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save file's symmetric cipher: UTF-8 text encrypted with AES under the game's fixed key.
/// </summary>
public class ConvertUtility
{
	private static readonly byte[] m_key = SHA256.HashData( Encoding.ASCII.GetBytes( "savedata-key" ) );
	private static readonly byte[] m_iv = MD5.HashData( Encoding.ASCII.GetBytes( "savedata-iv" ) );

	public static byte[] EncryptTextToMemory( string text )
	{
		using( Aes aes = Aes.Create() )
		{
			aes.Key = m_key;
			byte[] data = Encoding.UTF8.GetBytes( text );
			return aes.EncryptCbc( data, m_iv );
		}
	}

	public static string DecryptTextFromMemory( byte[] data )
	{
		using( Aes aes = Aes.Create() )
		{
			aes.Key = m_key;
			return Encoding.UTF8.GetString( aes.DecryptCbc( data, m_iv ) );
		}
	}
}
