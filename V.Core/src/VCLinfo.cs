/*
 * Keeps one licence's name and signature in static fields and decides whether the running build is
 * licensed. Read first tries ReadHWKdata and loads license.xml only if that fails. Because XMLname
 * and XMLsignature forward to the static fields, deserializing fills the statics directly. valid
 * accepts either a found entry with a high enough version or a DSA signature over the normalised
 * name joined to key.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Globalization;

namespace V.Core
{
	[XmlRoot("License")]
	public class VCLinfo
	{
		/// <summary>
		/// Holds only public DSA parameters, set once by the static constructor. It is used only to
		/// verify signatures in valid.
		/// </summary>
		private static DSACryptoServiceProvider s_dsaDecrypt;
		
		static VCLinfo()
		{
			s_dsaDecrypt = new DSACryptoServiceProvider();
			s_dsaDecrypt.FromXmlString("<DSAKeyValue><P>ohO7lltcya8rda37sFYQDr556tAqG7oshpP1vaennH1xA5ukbwwmTXuIPpC4WoRtR9+fH+JGCHWCiw0DOiKIBNdACT4g5ZcKfYqyuJPE1qMq4D5WDlqrDKjiIEraZ3/3cVCtxi6LM9d+DtStS21jpsQyxoAT/gjfwfZ5fHmpoVM=</P><Q>rPMlEUz4+25O2V++fqSGjVd2618=</Q><G>iCcvHlm2G9hQJcT2me2Mk44Pw34EApLgOIIncVXtuVYK+n/NOzkttzxodig4y9ZrSv23dUdEDKs936sPC5bWkWgb3i1QbHY9MbisSb+V+3Q60iCzwiacrPtugMmiMtkfeH7WmBiqtv43xtP+hzQGukJ9QnWs4AyGiUyz+nH3Q2A=</G><Y>Cr2+pBJht6HxHywJhs55evvcVMA8GTRoxgqVOCqlHS6yTTUyUUvalPnDJWKJwgj5HPztSB37klgPmGltoxocHWQUHPcdCvU3zfNbdKP42e+eRtn2e5b7uElhxuvpTq1AM1S+54LHF8+ZD4CInoygVJH7qLshdXUXFnDIXw+qN+8=</Y><J>7+f/dEmz38pxwOZ894TPYpu3fyi90uDjeQbZ2tENjVhzDCY7q9WoKbbNwsDddiT3hVr/XYB/DgX5VgYAget/NH++ahk6mG8PdgXl4oBKqdxE08eWUCxaWUllLk/as1IASrQgboMfALewdpHu</J><Seed>KwiiqWs8G/eq3a7cnGOlbnLBJnU=</Seed><PgenCounter>AnE=</PgenCounter></DSAKeyValue>");
		}
		
		private static string s_name = "demoversion";
		private static string s_signature = null;
		private static bool   s_HWKpresent = false;
		private static int    s_version = 0;
		
		/// <summary>
		/// These instance properties exist only for XmlSerializer and are hidden from property
		/// grids. Every instance reads and writes the same static fields.
		/// </summary>
		[XmlElement("Name"), Browsable(false)]
		public string XMLname
		{
			get { return s_name; }
			set { s_name = value; }
		}

		[XmlElement("Signature"), Browsable(false)]
		public string XMLsignature
		{
			get { return s_signature; }
			set { s_signature = value; }
		}
		
		public static string name { get { return s_name; } set { s_name = value; } }
		
		public static string key
		{
			get
			{
				Version v = Assembly.GetExecutingAssembly().GetName().Version;
				uint vVolumeSerialNumber=0;
				uint vMaximumComponentLength;
				uint vFileSystemFlags;
				try { GetVolumeInformation(Path.GetPathRoot(Environment.SystemDirectory),null,0,out vVolumeSerialNumber, out vMaximumComponentLength, out vFileSystemFlags, null, 0); }
				catch(Exception ex) { Console.Error.WriteLine(ex); }
				// Revision comes before Build. For version 1.2 build 4 revision 3 and serial
				// 305441741 this gives "1234-305441741". If the serial is 0, the system
				// directory's creation ticks are used instead (the file system root's where there is
				// no system directory).
				return String.Format("{0}{1}{2}{3}-{4}",v.Major,v.Minor,v.Revision,v.Build,vVolumeSerialNumber!=0?vVolumeSerialNumber:Directory.GetCreationTimeUtc(Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : "/").Ticks);
			}
		}
		public static string signature { get { return s_signature; } set { s_signature = value; } }

		public static bool valid
		{
			get
			{
				try
				{
					Version v = Assembly.GetExecutingAssembly().GetName().Version;
					// Version 1.2 gives 1002, so an entry read with version 1002 or higher passes.
					int version = v.Major*1000+v.Minor;
					if (s_HWKpresent && s_version>=version) return true;
					// Case, spaces and the marks . , ; are dropped, so "My Name." becomes
					// "myname". A null name becomes empty and fails.
					string temp = name!=null ? name.Trim().ToLower().Replace(" ","").Replace(".","").Replace(",","").Replace(";","") : string.Empty;
					if (signature!=null && signature.Length > 1 && temp.Length > 0)
					{
						// The signature is hex, two characters per byte, so "0A1B" gives
						// {0x0A,0x1B}. An odd last character is ignored, and a non-hex pair throws
						// and ends in false.
						byte[] sig = new byte[signature.Length/2];
						for (int i=0;i<sig.Length;i++) sig[i] = byte.Parse(signature.Substring(i*2,2), NumberStyles.HexNumber);
						// The signed data is the UTF-16 bytes of name, hyphen and key, so a
						// signature verifies only for the build and volume that key describes.
						return s_dsaDecrypt.VerifyData(new UnicodeEncoding().GetBytes(temp+"-"+key),sig);
					}
				}
				catch(Exception ex) { Console.Error.WriteLine(ex);}
				return false;
			}
		}
		
		[System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public static extern bool GetVolumeInformation(string rootPath, string volumeName, uint volumeNameSize, out uint serialNumber, out uint componentLength, out uint fileSystemFlags, string fileSystemName, uint fileSystemNameSize);
		
		public static bool ReadHWKdata()
		{
			try
			{
				Version v = Assembly.GetExecutingAssembly().GetName().Version;
				int version = v.Major*1000+v.Minor;
				// Slots 0 and 1 are tried in order, and an exception in one slot still lets the
				// next be tried. The loop variable shadows the key property.
				for (int key=0; key<2; key++)
				{
					try
					{
						string buf = Marshal.PtrToStringAuto( shell.Shell.ReadKeyData(key) );
						if (buf==null || buf.Length==0) continue;
						string[] kv = buf.Split('|');
						// An entry looks like "name|DRADATIX|version". Fewer than three fields, or
						// another tag, is skipped.
						if (kv.Length > 2 && kv[1]=="DRADATIX")
						{
							if ((s_version = int.Parse(kv[2])) >= version )
							{
								s_name = kv[0];
								s_HWKpresent = true;
								return true;
							}
						}
					}
					catch(Exception ex) { Console.Error.WriteLine(ex); }
				}
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
			// Any failure clears all state, including a signature already loaded, so this must run
			// before license.xml is read, as Read does.
			s_name = "demoversion";
			s_signature = null;
			s_HWKpresent = false;
			s_version = 0;
			return false;
		}
		public static void Read()
		{
			if (ReadHWKdata()) return;
			try
			{
				string f = Path.Combine(Application.StartupPath, "license.xml");
				if (File.Exists(f))
				{
					XmlSerializer ser = new XmlSerializer(typeof(VCLinfo));
					TextReader tr = new StreamReader(f, Encoding.UTF8);
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					// The returned object is discarded because its property setters have already
					// filled the static fields.
					try { ser.Deserialize(XmlReader.Create(tr, settings)); }
					finally { tr.Close(); }
				}
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
		
		public static void Write()
		{
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(VCLinfo));
				// An existing license.xml is overwritten, and write failures are only logged.
				TextWriter tw = new StreamWriter(Path.Combine(Application.StartupPath, "license.xml"),false,Encoding.UTF8);
				try { ser.Serialize(tw, new VCLinfo()); }
				finally { tw.Close(); }
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
	}
}
