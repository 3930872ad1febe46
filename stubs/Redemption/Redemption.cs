// Stand-in for the Redemption library, which is not on NuGet and works on Outlook's MAPI stores, a
// host these machines lack. It holds only the members that NK2Scan calls. A store is one text file:
// each saved contact is appended to it as one tab-separated line, its folder's name first.
using System;
using System.IO;

namespace Redemption
{
	public enum rdoDefaultFolders
	{
		olFolderContacts = 10,
		olFolderSuggestedContacts = 30
	}

	public enum rdoItemType
	{
		olContactItem = 2
	}

	public class RDOSession
	{
		private RDOStores m_objStores = new RDOStores();

		public RDOStores Stores
		{
			get { return this.m_objStores; }
		}

		// The default profile's store is one file in the working directory.
		public void Logon(object ProfileName, object Password, object ShowUI, object NewSession, object ParentWindowHandle, object NoMailbox)
		{
			this.m_objStores.DefaultStore = new RDOPstStore(Path.Combine(Directory.GetCurrentDirectory(), "Outlook.pst"));
		}

		public RDOPstStore LogonPstStore(string Path, object Format, object DisplayName, object Password, object Encryption)
		{
			return new RDOPstStore(Path);
		}

		public void Logoff()
		{
		}
	}

	public class RDOStores
	{
		public IRDOStore DefaultStore { get; internal set; }
	}

	public interface IRDOStore
	{
		RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType);
	}

	public class RDOPstStore : IRDOStore
	{
		internal string m_strPath;

		// Opens the store file, making it where there is none.
		internal RDOPstStore(string p_strPath)
		{
			this.m_strPath = p_strPath;
			File.AppendAllText(p_strPath, "");
		}

		// The folders are only names on the store's lines, so there is no tree to mend.
		public void ValidateIPMTree()
		{
		}

		public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType)
		{
			return new RDOFolder(this, FolderType.ToString());
		}
	}

	public interface IRDOFolder
	{
		IRDOItems Items { get; }
		rdoItemType DefaultItemType { get; }
	}

	public class RDOFolder : IRDOFolder
	{
		internal RDOPstStore m_objStore;
		internal string m_strName;

		internal RDOFolder(RDOPstStore p_objStore, string p_strName)
		{
			this.m_objStore = p_objStore;
			this.m_strName = p_strName;
		}

		public IRDOItems Items
		{
			get { return new RDOItems(this); }
		}

		public rdoItemType DefaultItemType
		{
			get { return rdoItemType.olContactItem; }
		}
	}

	public interface IRDOItems
	{
		object Add(object Type);
	}

	internal class RDOItems : IRDOItems
	{
		private RDOFolder m_objFolder;

		internal RDOItems(RDOFolder p_objFolder)
		{
			this.m_objFolder = p_objFolder;
		}

		public object Add(object Type)
		{
			return new RDOContactItem(this.m_objFolder);
		}
	}

	public interface IRDOContactItem
	{
		string FullName { get; set; }
		string FileAs { get; set; }
		string Email1Address { get; set; }
		string Email1DisplayName { get; set; }
		string NickName { get; set; }
		void Import(string Path, int Type);
		void Save();
	}

	public class RDOContactItem : IRDOContactItem
	{
		private RDOFolder m_objFolder;

		internal RDOContactItem(RDOFolder p_objFolder)
		{
			this.m_objFolder = p_objFolder;
		}

		public string FullName { get; set; }
		public string FileAs { get; set; }
		public string Email1Address { get; set; }
		public string Email1DisplayName { get; set; }
		public string NickName { get; set; }

		// Reads a vCard file (Type 6): FN, EMAIL and NICKNAME, whatever parameters follow the name.
		public void Import(string Path, int Type)
		{
			foreach (string strLine in File.ReadAllLines(Path))
			{
				int iColon = strLine.IndexOf(':');
				if (iColon < 0)
				{
					continue;
				}
				string strName = strLine.Substring(0, iColon).Split(';')[0];
				string strValue = strLine.Substring(iColon + 1);
				if (strName == "FN")
				{
					this.FullName = strValue;
				}
				else if (strName == "EMAIL")
				{
					this.Email1Address = strValue;
				}
				else if (strName == "NICKNAME")
				{
					this.NickName = strValue;
				}
			}
		}

		public void Save()
		{
			File.AppendAllText(this.m_objFolder.m_objStore.m_strPath, string.Join("\t", this.m_objFolder.m_strName, this.FullName, this.FileAs, this.Email1Address, this.Email1DisplayName, this.NickName) + Environment.NewLine);
		}
	}
}
