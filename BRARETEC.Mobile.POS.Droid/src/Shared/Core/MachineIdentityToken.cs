using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using BRARETEC.SharedCashier.PortableTypes.Security;
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Shared.Core
{
	public class MachineIdentityToken
	{
		const int TokenSize = 96;
		const int MD5HashSize = 16;
		const int TokenSaltSize = 35;
		const int NameDeviceBytesSize = 32;

		const int PositionByteSize = 28;
		const int PositionNameDevice = 29;
		const int PositionCoreSerial = MD5HashSize ;
		        
		public MachineIdentityToken()
		{
			
		}

		
		public MachineIdentityTokenInfo UnPackToken(string tokenText)
		{
            MachineIdentityTokenInfo IdentityInfo = new MachineIdentityTokenInfo ();

			byte[] tokenBytes = Convert.FromBase64String (tokenText);  // Get string in base64 to bits info

			byte[] TokenSalt = new byte[TokenSize];           // Salt bits
			byte[] MD5Hash = new byte[MD5HashSize];                  // Hash bits

			if (tokenBytes.Length != TokenSize) {                 // if the size is wrong 
                return IdentityInfo;                              // Not valid
			}

			Array.Copy (tokenBytes, MD5HashSize, TokenSalt, MD5HashSize, tokenBytes.Length - MD5HashSize);          // Extract salt with secret info
            Array.Copy (tokenBytes, 0, MD5Hash, 0, MD5HashSize);                                                    // Extract the hash original

			byte[] calculateHash = CalculateHash(TokenSalt);                                                       // Calculate the hash
            IdentityInfo.IsValid = calculateHash.SequenceEqual(MD5Hash);                                           // compare the hash if Okay

			if(IdentityInfo.IsValid == false) {
                return IdentityInfo;                                               // Not is valid
			}
            
            // using salt getting the secret info
                                                        
			// Get Core Serial (4 bytes of int value)
			byte[] data = new byte[4]; 
			Array.Copy (tokenBytes, MD5HashSize, data, 0, 4);                   
            IdentityInfo.CoreSerial = BitConverter.ToInt32(data, 0);						// Getting the value

			// Get the name lenght and name
			data = new byte[4]; 
			Array.Copy (tokenBytes, PositionByteSize, data, 0, 1);
            int NameLenght = BitConverter.ToInt32(data, 0);									// Getting the value

			// Get the name
			data = new byte[16] ;
			if (NameLenght > data.Length || PositionNameDevice + NameLenght > tokenBytes.Length) {
                IdentityInfo.IsValid = false;
                return IdentityInfo;                                               // Not is valid
			}
			Array.Copy(tokenBytes, PositionNameDevice, data, 0, NameLenght);
			string Name = Encoding.UTF8.GetString(data, 0, NameLenght);                      
			 
            IdentityInfo.NameDevice = Name;                                                 // set the info to get
			
            return IdentityInfo;                                           // no problem with this
		}

		byte[] CalculateHash(byte[] bits)
		{
			using (var md5 = new MD5CryptoServiceProvider ())
			{				
                return md5.ComputeHash(bits);
			}
		}
	}
}
