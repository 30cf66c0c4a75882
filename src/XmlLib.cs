/*
 * Keeps a per-user copy of servers.xml under APPDATA and answers questions about the server
 * environments and settings it lists. Construction refreshes servers.xml.xml beside it from the
 * installed or embedded copy. It replaces the user file when that file is missing or its
 * ThisVersion is lower than the copy's, then loads both files into the two XmlDocument fields.
 * Readers query the in-memory user document under /Servers, and setters edit that same document
 * and save it back, retrying once after 500 ms. Every instance repeats this file work, and GetXML
 * creates one per query.
 */
using System;
using System.IO;
using IWebClient.Properties;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace IWebClient
{
	/// <summary>
	/// IMPORTANT - we're assuming there is going to be only 1 instance of this class at a given time. 
	/// If this is not the case, then XmlDocument object should be moved out the class methods into a
	/// parameter.
	/// </summary>
	internal class XmlLib
	{
		internal string _userPath;
		internal string _userFile;
		internal string _internalFile;
		internal System.Xml.XmlDocument _userXMLDoc = null;
		internal System.Xml.XmlDocument _internalXMLDoc = null;
		private bool debugging;

		/// <summary>
		/// Constructor that inits the user servers.xml from the embedded servers.xml within this .dll
		/// </summary>
		internal XmlLib()
		{
			// A debug.txt file in the install folder turns on message boxes that show the file
			// paths being used.
			debugging = (File.Exists(Settings.Default.InstallPath + "\\debug.txt"));
			InitFiles();
		}

		private void InitFiles()
		{
			_userPath = Environment.GetEnvironmentVariable("APPDATA") + "\\I-Web\\IWebClient";
			_userFile = _userPath + "\\servers.xml";
			// The internal copy sits next to the user file with an extra .xml suffix and is
			// overwritten on every construction, so it always mirrors the installed or embedded
			// file.
			_internalFile = _userFile + ".xml";

			if (!Directory.Exists(_userPath))
			{
				Directory.CreateDirectory(_userPath);
			}

			// refresh the local servers.xml.xml with the embedded one from this .dll
			if (debugging) MessageBox.Show(_internalFile + "\r\n" + _userFile, "NRM Client DEBUG");
			CreateXmlFile(_internalFile);
			_internalXMLDoc = new System.Xml.XmlDocument();
			_internalXMLDoc.Load(_internalFile);

			// if the local servers.xml doesn't exists, create it from the embedded file
			if (!File.Exists(_userFile))
			{
				CreateXmlFile(_userFile);
			}
			else
			{
				// if the local file is outdated (lacking the <ThisVersion /> tag or version value is "behind"),
				// then replace the file with the embedded version
				System.Xml.XmlDocument userDoc = new System.Xml.XmlDocument();
				try
				{
					userDoc.Load(_userFile);
				}
				catch (Exception )
				{
					// try again in a bit
					System.Threading.Thread.Sleep(500);
					// A second failure is not caught and escapes the constructor.
					userDoc.Load(_userFile);
				}

				try
				{
					System.Xml.XmlNode thisVersionNode = userDoc.DocumentElement.SelectSingleNode("Versions/ThisVersion");
					userDoc = null;
					// A user file without Versions/ThisVersion counts as outdated and is replaced.
					if (thisVersionNode == null)
					{
						CreateXmlFile(_userFile);
					}
					else
					{
						string userVersion = thisVersionNode.Attributes["version"].Value;

						thisVersionNode = _internalXMLDoc.DocumentElement.SelectSingleNode("Versions/ThisVersion");
						string internalVersion = thisVersionNode.Attributes["version"].Value;

						// Versions are compared part by part as numbers, so user version 10 is ahead
						// of 2; ".0" lets Version read a lone number. Only a lower user version
						// triggers replacement; an equal or higher one keeps the user's edits.
						if (new Version(userVersion + ".0") < new Version(internalVersion + ".0"))
						{
							// if the user file is "behind" the version 
							// embedded here in this resource, overwrite the file
							CreateXmlFile(_userFile);
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure here, such as a missing version attribute, surfaces as an
					// eAuthException.
					throw new eAuthException("Error comparing xml file versions: \n" + ex.Message);
				}
			}

			_userXMLDoc = new System.Xml.XmlDocument();
			_userXMLDoc.Load(_userFile);
		}
		internal string GetXmlFile()
		{
			return _userFile;
		}
		internal bool CreateXmlFile(string outFile)
		{
			// we also do a check here in case the installer failed to create the config file
			// and for syncronizing the xml file on first run
			string MyPath = Settings.Default.InstallPath + "\\servers.xml";
			// outFile is always written anew, from the installed file or else the embedded one
			File.Delete(outFile);
			if (debugging) MessageBox.Show("going to copy... " + MyPath + " to " + outFile);
			
			// When the installed file exists, it always overwrites outFile, even when outFile is
			// the existing user file.
			if (File.Exists(MyPath))
			{
				// try copying this file if it eists
				File.Copy(MyPath, outFile, true);
			}

			// Falls back to the resource named after the assembly plus .servers.xml only when the
			// copy produced no file.
			if (!File.Exists(outFile))
			{
				// otherwise can't find installed file, try to copy from the embedded resource file
				FileStream fw = new FileStream(outFile, FileMode.Create);

				// Get the current Assembly.
				Assembly assem = Assembly.GetExecutingAssembly();

				string rFile = assem.GetName().Name + ".servers.xml";

				// Get the embedded resource file.
				System.IO.Stream fs = assem.GetManifestResourceStream(rFile);

				try
				{
					byte[] b = new byte[256];
					int n = 0;
					do
					{
						// Copies in 256-byte chunks until Read returns 0; the last zero-length
						// Write changes nothing.
						n = fs.Read(b, 0, b.Length);
						fw.Write(b, 0, n);
					}
					while (n > 0);
				}
				catch(Exception ex)
				{
					throw new eAuthException("Read servers.xml error!\r\n" + ex.Message );
				}
				finally
				{
					fs.Close();
					fw.Close();
					fs = null;
					fw = null;
				}
			}
			// Always true; failures are reported only through exceptions.
			return true;
		}

		internal string DefaultEnv
		{
			get 
			{
				string defEnv = null;
				try
				{
					System.Xml.XmlNode parentnode;

					parentnode = this.GetParentNode("/Servers");

					// The first Server whose default attribute converts to true wins. A Server
					// with no default attribute, or with a value other than true or false, throws,
					// and the getter returns null.
					foreach (System.Xml.XmlNode node in parentnode.ChildNodes)
					{
						if (node.Name == "Server")
						{
							if (Convert.ToBoolean(node.Attributes["default"].Value))
							{
								defEnv = node.Attributes["name"].Value;
								break;
							}
						}
					}
				}
				catch (Exception )
				{
					defEnv = null;
				}

				return defEnv;
			}
			set
			{
				SetDefaultEnv(value);
			}
		}

		/// <summary>
		/// Sets the default environment field
		/// </summary>
		/// <param name="name">Name of the environment to set as default</param>
		internal void SetDefaultEnv(string name)
		{
			try
			{
				System.Xml.XmlNode parentnode = this.GetParentNode("/Servers", out _userXMLDoc);
				string envName;

				// Names match exactly and case-sensitively, unlike in GetAttribute. Every other
				// Server is set to false, so an unknown name leaves no default at all.
				foreach (System.Xml.XmlNode node in parentnode.ChildNodes)
				{
					if (node.Name == "Server")
					{
						envName = node.Attributes["name"].Value;
						if (envName == name)
						{
							node.Attributes["default"].Value = "true";
						}
						else
						{
							node.Attributes["default"].Value = "false";
						}
					}
				}

				// save the changes
				try
				{
					// One retry after 500 ms covers a file briefly held by another process; a
					// second failure is wrapped as an eAuthException below.
					_userXMLDoc.Save(_userFile);
				}
				catch (Exception)
				{
					System.Threading.Thread.Sleep(500);
					_userXMLDoc.Save(_userFile);
				}
			}
			catch (Exception ex)
			{
				throw new eAuthException("Read server.xml error!\r\n" + ex.Message);
			}
		}

		internal void ResetDefaultEnv()
		{
			try
			{
				System.Xml.XmlNode parentnode;
				try
				{
					parentnode = this.GetParentNode("/Servers", out _userXMLDoc);
				}
				catch (Exception)
				{
					System.Threading.Thread.Sleep(500); // attempt to not open while file is in use
					parentnode = this.GetParentNode("/Servers", out _userXMLDoc);
				}

				foreach (System.Xml.XmlNode node in parentnode.ChildNodes)
				{
					if (node.Name == "Server")
					{
						// With every flag cleared, DefaultEnv returns null, which sends SQLQuery
						// to the environment dialog.
						node.Attributes["default"].Value = "false";
					}
				}

				// save the changes
				try
				{
					_userXMLDoc.Save(_userFile);
				}
				catch (Exception)
				{
					System.Threading.Thread.Sleep(500);
					_userXMLDoc.Save(_userFile);
				}
			}
			catch (Exception ex)
			{
				throw new eAuthException("Rewrite servers.xml error!\r\n" + ex.Message);
			}
		}

		internal System.Xml.XmlNode GetParentNode(string nodename)
		{
			try
			{
				return _userXMLDoc.SelectSingleNode("/Servers");
			}
			catch (Exception ex)
			{
				throw new eAuthException("Read server.xml error!\r\n" + ex.Message);
			}
		}

		internal string GetInternalVersion()
		{
			string retval = "";
			try
			{
				System.Xml.XmlNode thisVersionNode = _internalXMLDoc.DocumentElement.SelectSingleNode("Versions/ThisVersion");
				retval = thisVersionNode.Attributes["version"].Value;
			}
			catch (Exception)
			{
				// just ignore any errors and return empty string
			}
			// Empty when the embedded copy lacks a Versions/ThisVersion version attribute.
			return retval;
		}

		internal Dictionary<string, object> GetEnvironmentInfo()
		{
			Dictionary<string, object> retval = new Dictionary<string, object>();

			try
			{

				System.Xml.XmlNode parentnode = this.GetParentNode("/Servers");
				ArrayList envs = new ArrayList();
				bool isDefaultEnv = false;
				string defaultEnv = null;
				// Returned unchanged when no Server is named production in any letter case.
				string productionURL = "https://iweb.example";

				string envname;
				foreach (System.Xml.XmlNode node in parentnode.ChildNodes)
				{
					if (node.Name == "Server")
					{
						envname = node.Attributes["name"].Value;
						envs.Add(envname);

						// No break, so when several Servers are marked default, the last one
						// becomes defaultEnv. A Server missing name or default throws, and the
						// method returns null instead of a partial dictionary.
						if (Convert.ToBoolean(node.Attributes["default"].Value))
						{
							// this is the default environment
							isDefaultEnv = true;
							defaultEnv = node.Attributes["name"].Value;
						}

						if (envname.ToLower() == "production")
						{
							productionURL = node.Attributes["url"].Value;
						}
					}

				}

				retval.Add("isDefaultEnv", isDefaultEnv);
				retval.Add("defaultEnv", defaultEnv);
				retval.Add("environments", envs);
				retval.Add("iwebProductionURL", productionURL);

				return retval;
			}
			catch (Exception)
			{
				return null;
			}
		}

		internal System.Xml.XmlNode GetParentNode(string nodename, out System.Xml.XmlDocument doc)
		{
			try
			{
				doc = _userXMLDoc;
				// Hands back the same in-memory document, so callers passing out _userXMLDoc
				// reassign the field to itself and then save that document.
				return _userXMLDoc.SelectSingleNode("/Servers");
			}
			catch (Exception ex)
			{
				throw new eAuthException("Error reading servers.xml!\r\n" + ex.Message);
			}
		}

		internal string GetAttribute(string attributeName)
		{
			string retval = null;

			try
			{
				System.Xml.XmlNode parentnode = this.GetParentNode("/Servers");
				foreach (System.Xml.XmlNode node in parentnode.ChildNodes)
				{
					if (node.Name == "Server")
					{
						// The loop does not stop at a match, so with several defaults the last
						// one's attribute is returned. A missing attribute on it yields null
						// through the catch.
						if (Convert.ToBoolean(node.Attributes["default"].Value))
						{
							retval = node.Attributes[attributeName].Value;
						}
					}
				}
			}
			catch (Exception)
			{
				retval = null;
			}

			return retval;
		}

		/// <summary>
		/// Get the I-Web URL by passing in the environment name.
		/// </summary>
		internal string GetAttribute(string attributeName, string envName)
		{
			string retval = null;

			try
			{
				System.Xml.XmlNode parentnode = this.GetParentNode("/Servers");
				string serverName;
				foreach (System.Xml.XmlNode node in parentnode.ChildNodes)
				{
					if (node.Name == "Server")
					{
						serverName = node.Attributes["name"].Value;
						// Environment names match case-insensitively and the first match wins.
						// Null means no match or no such attribute.
						if (serverName.ToLower() == envName.ToLower())
						{
							retval = node.Attributes[attributeName].Value;
							break;
						}
					}
				}
			}
			catch (Exception)
			{
				retval = null;
			}

			return retval;
		}


		internal void SetAttribute(string attributeName, string envName, string newValue)
		{
			bool found = false;

			try
			{
				System.Xml.XmlNode parentnode;
				try
				{
					parentnode = this.GetParentNode("/Servers", out _userXMLDoc);
				}
				catch (Exception)
				{
					System.Threading.Thread.Sleep(500); // attempt to not open while file is in use
					parentnode = this.GetParentNode("/Servers", out _userXMLDoc);
				}

				string serverName;
				foreach (System.Xml.XmlNode node in parentnode.ChildNodes)
				{
					if (node.Name == "Server")
					{
						serverName = node.Attributes["name"].Value;
						if (serverName.ToLower() == envName.ToLower())
						{
							found = true;
							node.Attributes[attributeName].Value = newValue;
							break;
						}
					}
				}

				// When no environment matches, nothing is changed or saved and no error is raised.
				// A matching Server that lacks the attribute throws, because attributes are only
				// updated, never added.
				if (found)	// if found a matching environment to update attribute
				{
					// save the changes
					try
					{
						_userXMLDoc.Save(_userFile);
					}
					catch (Exception)
					{
						System.Threading.Thread.Sleep(500);
						_userXMLDoc.Save(_userFile);
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Error in XmlLib.SetAttribute(" + attributeName + ", " + envName + ", " + newValue + "): " + ex.Message, ex);
			}

		}

		/// <summary>
		/// Get a setting from the xml settings 
		/// </summary>
		/// <param name="settingName">Setting to query</param>
		/// <returns></returns>
		internal string GetSetting(string settingName)
		{
			string settingValue = null;

			try
			{
				// Reads Settings/<name> below the root element and returns its text, or null when
				// that node is absent.
				System.Xml.XmlNode settingNode = _userXMLDoc.DocumentElement.SelectSingleNode("Settings/" + settingName);
				if (settingNode != null)
				{
					settingValue = settingNode.InnerText;
				}
			}
			catch (Exception )
			{
				settingValue = null;
			}

			return settingValue;
		}
	}
}
