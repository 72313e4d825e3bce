/*
 * Repeating-key XOR over encoded text, with the result carried as Base64. Decrypt applies the same
 * XOR, so it reverses Encrypt when the key and encoding match.
 */
using System;
using System.Linq;
using System.Text;

public class MyNotVerySecureCrypto
{
	public MyNotVerySecureCrypto(string key, Encoding encoding) 
    {
        this.Encoding = encoding;
        // Zero bytes are removed from the key.
        this.Key = encoding.GetBytes(key).Where(b => b != (byte)'\0').ToArray();
    }

    public MyNotVerySecureCrypto(string key) : this(key, Encoding.UTF8)
    {
    }

    private byte[] Key{ get; set; }
    private Encoding Encoding{ get; set; }

    public string Encrypt(string plainText) 
    {
		var iCounter = 0;
		
		// The pre-increment starts the key index at 1, so with a 4-byte key the first byte uses
		// Key[1] and the fourth uses Key[0].
		var bytes = Encoding.GetBytes(plainText).Select(b => (byte)(b ^ Key[++iCounter % Key.Length])).ToArray();

        return Convert.ToBase64String(bytes);
    }

    public string Decrypt(string cipherText) 
    {
		var iCounter = 0;
        
		var bytes = Convert.FromBase64String(cipherText).Select(b =>  (byte)(b ^ Key[++iCounter % Key.Length])).ToArray();
		
        return Encoding.GetString(bytes);
    }
}
