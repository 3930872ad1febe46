/*
 * Recovers contact entries from a binary file by finding every occurrence of a fixed hex
 * signature, parsing the property records near it and keeping display name, nickname, email and
 * drop-down name as rows of one shared DataTable. ScanNK2File opens the file through OpenFile,
 * then calls RecoverContacts for each aligned match; RecoverContacts reads through the shared
 * BinaryReader at the position its own Seek sets. GetContacts filters that table, and the export
 * methods write it to CSV, to a new PST through Redemption, or to the Suggested Contacts folder of
 * the default profile. Scanning and exporting report percentages through the two events.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data;
using log4net;
using log4net.Config;
using Redemption;
namespace NK2_Recovery
{
	/// <summary>
	/// Holds the open reader, the recovered contacts and scratch fields that RecoverContacts
	/// overwrites for each property, so one instance should scan one file at a time.
	/// </summary>
	public class NK2Scan
	{
		public static ILog m_objLogFile;
		/// <summary>
		/// Columns are created in InitializeContactDataTable; rows are added only by
		/// RecoverContacts and read by GetContacts and every export.
		/// </summary>
		public DataTable m_objContactDataTable;
		private BinaryReader NK2File;
		private int m_intNoOfRows;
		private int m_intNoOfPro;
		private int m_intProTag;
		private int m_intProId;
		private int m_intReservedData;
		private int m_intByteSize;
		private ushort m_intProType;
		private long m_intValueUnion;
		private bool m_blUnionFlag;
		public event RecoverProgress updateProgress;
		public event NK2ExportProgress exportProgress;

		/// <summary>
		/// The logger is static, so all instances write to the same log4net logger.
		/// </summary>
		static NK2Scan()
		{
		m_objLogFile = LogManager.GetLogger("NK2 Reader");
		}

		public NK2Scan()
		{
		// Reads log4net settings from the application configuration each time an instance is
		// built.
		XmlConfigurator.Configure();
		this.m_intNoOfRows = 0;
		this.m_intNoOfPro = 0;
		this.m_intProTag = 0;
		this.m_intReservedData = 0;
		this.m_intValueUnion = 0;
		this.m_intByteSize = 0;
		this.m_blUnionFlag = false;
		this.InitializeContactDataTable();
		}

		/// <summary>
		/// Parses one record whose property count sits four bytes before f_intOffset; for example,
		/// offset 20 seeks to byte 16 and reads the count there. Returns false only when a read,
		/// seek or conversion throws, which makes ScanNK2File stop; a record it rejects still
		/// returns true so scanning goes on.
		/// </summary>
		public bool RecoverContacts(uint f_intOffset, string f_strNK2FilePath)
		{
		f_intOffset -= 4;
		try
		{
			this.NK2File.BaseStream.Seek(f_intOffset, SeekOrigin.Begin);
		}
		catch (Exception exception)
		{
			m_objLogFile.Error("Error : class:NK2Scan RecoverContacts :" + exception.Message);
			return false;
		}
		try
		{
			this.m_intNoOfPro = this.NK2File.ReadInt32();
		}
		catch (Exception exception)
		{
			m_objLogFile.Error("Error : class:NK2Scan RecoverContacts :" + exception.Message);
			return false;
		}
		// A count above 50 is taken as a false match: nothing is added, but true keeps the scan
		// going.
		if (this.m_intNoOfPro > 50)
		{
			return true;
		}
		int intPropertyCount = 0;
		int intSMTPDecodingFailed = 0;
		string strNickName = "";
		string strDisplayName = "";
		string strEmailAddress = "";
		string strDropDownDisplayName = "";
		int intPropertyIndex;
		string strPropertyValue;
		DataRow contactRow;
		// Each property is a 16-byte header (4-byte tag, 4-byte reserved, 8-byte value); some
		// types then read further data, which moves the reader past that extra data to the next
		// header.
		for (intPropertyIndex = 0; intPropertyIndex < this.m_intNoOfPro; intPropertyIndex++)
		{
			this.m_blUnionFlag = false;
			strPropertyValue = "";
			try
			{
				this.m_intProTag = this.NK2File.ReadInt32();
				// The low 16 bits of the tag select the value type, and the high bits, shifted
				// down, the property id used by the second switch.
				this.m_intProType = (ushort) this.m_intProTag;
				this.m_intProId = this.m_intProTag >> 16;
				this.m_intReservedData = this.NK2File.ReadInt32();
				this.m_intValueUnion = this.NK2File.ReadInt64();
			}
			catch (Exception exception)
			{
				m_objLogFile.Error("Error : class:NK2Scan RecoverContacts :" + exception.Message);
				return false;
			}


			try
			{
				switch (this.m_intProType)
				{
					case 0:
					{
					strPropertyValue = "Unspecified";
				}
				break;
					case 1:
					{
					strPropertyValue = "null";
				}
				break;
					case 2:
					{
					strPropertyValue = ((short) this.m_intValueUnion).ToString();
				}
				this.m_blUnionFlag = true;
				break;
					case 3:
					{
					strPropertyValue = this.m_intValueUnion.ToString();
				}
				this.m_blUnionFlag = true;
				break;
					case 4:
					{
					strPropertyValue = ((float) this.m_intValueUnion).ToString();
				}
				this.m_blUnionFlag = true;
				break;
					case 5:
					{
					strPropertyValue = ((double) this.m_intValueUnion).ToString();
				}
				this.m_blUnionFlag = true;
				break;
					case 6:
					case 7:
					case 8:
					case 9:
					{
				}
				break;
					case 10:
					{
					// This continue skips the id switch as well, so a type-10 property never adds
					// to intPropertyCount.
					continue;
				}
					case 11:
					{
					strPropertyValue = (((ushort) this.m_intValueUnion != 0) ? "true" : "false");
				}
				this.m_blUnionFlag = true;
				break;
					case 20:
					{
					strPropertyValue = this.m_intValueUnion.ToString();
				}
				this.m_blUnionFlag = true;
				break;
					case 30:
					{
					// String and binary types carry a 4-byte length after the header and then that
					// many bytes; ReadBytes returns fewer bytes if the stream ends first.
					this.m_intByteSize = this.NK2File.ReadInt32();
					byte[] bytAsciiValue;
					bytAsciiValue = new byte[this.m_intByteSize];
					bytAsciiValue = this.NK2File.ReadBytes(this.m_intByteSize);
					strPropertyValue = new ASCIIEncoding().GetString(bytAsciiValue);
				}
				break;
					case 31:
					{
					this.m_intByteSize = this.NK2File.ReadInt32();
					byte[] bytUnicodeValue;
					bytUnicodeValue = new byte[this.m_intByteSize];
					bytUnicodeValue = this.NK2File.ReadBytes(this.m_intByteSize);
					strPropertyValue = new UnicodeEncoding().GetString(bytUnicodeValue);
				}
				break;
					case 64:
					{
					strPropertyValue = ((ulong) this.m_intValueUnion).ToString();
				}
				this.m_blUnionFlag = true;
				break;
					case 72:
					{
					byte[] bytGuidValue;
					bytGuidValue = new byte[16];
					bytGuidValue = this.NK2File.ReadBytes(16);
					strPropertyValue = bytGuidValue.ToString();
				}
				break;
					case 258:
					{
					this.m_intByteSize = this.NK2File.ReadInt32();
					byte[] bytBinaryValue;
					bytBinaryValue = new byte[this.m_intByteSize];
					bytBinaryValue = this.NK2File.ReadBytes(this.m_intByteSize);
					strPropertyValue = new ASCIIEncoding().GetString(bytBinaryValue);
				}
				break;
				}
				// Only four ids fill a contact field; every other id, named or falling to default,
				// just raises the count used to decide whether a full record was read.
				switch (this.m_intProId)
				{
					case 12289:
					{
					strDisplayName = strPropertyValue;
					intPropertyCount++;
				}
				break;
					case 12290:
					{
					intPropertyCount++;
				}
				break;
					case 12291:
					{
					strEmailAddress = strPropertyValue;
					intPropertyCount++;
				}
				break;
					case 12299:
					{
					intPropertyCount++;
				}
				break;
					case 14592:
					{
					intPropertyCount++;
				}
				break;
					case 24577:
					{
					strNickName = strPropertyValue;
					intPropertyCount++;
				}
				break;
					case 24578:
					{
					intPropertyCount++;
				}
				break;
					case 24579:
					{
					strDropDownDisplayName = strPropertyValue;
					intPropertyCount++;
				}
				break;
					case 24580:
					{
					intPropertyCount++;
				}
				break;
					case 4094:
					{
					// intSMTPDecodingFailed is never changed after its start value of 0, so this
					// id is always counted.
					if (intSMTPDecodingFailed == 0)
						{
						intPropertyCount++;
						}
				}
				break;
					case 4095:
					{
					intPropertyCount++;
				}
				break;
				default:
				{
					intPropertyCount++;

				}
				break;
				}
			}
			catch (Exception exception)
			{
				m_objLogFile.Error("Error : class:NK2Scan RecoverContacts :" + exception.Message);
				return false;
			}

		}
// if we read all the properties of the row, create a row and add it to contact list
		if (intPropertyCount >= 12)
		{
			contactRow = this.m_objContactDataTable.NewRow();
			contactRow["Display Name"] = strDisplayName;
			contactRow["Nick Name"] = strNickName;
			contactRow["Email Address"] = strEmailAddress;
			contactRow["Dropdown Display Name"] = strDropDownDisplayName;
			try
			{
				this.m_objContactDataTable.Rows.Add(contactRow);
			}
			catch (Exception exception)
			{
				m_objLogFile.Error("Error : Adding row to dataTable :class:NK2Scan RecoverContacts" + exception.Message);
			}
		}
		return true;
		}

		private void InitializeContactDataTable()
		{
		this.m_objContactDataTable = new DataTable();
		this.m_objContactDataTable.Columns.Add("Display Name");
		this.m_objContactDataTable.Columns.Add("Email Address");
		this.m_objContactDataTable.Columns.Add("Nick Name");
		this.m_objContactDataTable.Columns.Add("Dropdown Display Name");
		}

		/// <summary>
		/// Returns true when every aligned match was parsed, and false when the file cannot be
		/// opened, a record parse fails or an exception occurs; the reader is closed on every path
		/// that gets past OpenFile.
		/// </summary>
		public bool ScanNK2File(string f_strNK2FilePath)
		{
		bool blScanRes = true;
		uint intOffsetOfContactSignature = 0;
		int NoOfItemsCounter = 0;
		int intScanIter = 0;
		int percent = 0;
		int oldPercentage = 0;
		try
		{
			if (this.OpenFile(f_strNK2FilePath) == false)
			{
				return false;
			}
			// The whole file is read into memory and turned into a hex string with no separators,
			// two characters per byte, so IndexOf can find the signature at any byte position.
			byte[] bytFileContent = this.NK2File.ReadBytes((int) this.NK2File.BaseStream.Length);
			string strResult = BitConverter.ToString(bytFileContent);
			strResult = strResult.Replace("-", "");
			string _keyStart = "1F000160";
			int _hexIndex = 0;
			// This first pass only counts matches, including odd-aligned ones, so the progress
			// percentage below has a total. With no match, NoOfItemsCounter stays 0 and the
			// division in the next loop throws, which the catch turns into a false result.
			while (_hexIndex != -1)
			{
				_hexIndex = strResult.IndexOf(_keyStart, _hexIndex);

				if (_hexIndex != -1)
				{
					NoOfItemsCounter++;
					// Moving on two characters lets the next IndexOf find the following
					// occurrence, including overlapping ones.
					_hexIndex += 2;
				}
			}
			_hexIndex = 0;
			while (_hexIndex != -1)
			{
				percent = intScanIter++ * 100 / NoOfItemsCounter;
				// Progress fires once the percentage has moved 5 points or more.
				if ((this.updateProgress != null) && (percent - oldPercentage) >= 5)
				{
					this.updateProgress(percent);
					oldPercentage = percent;
				}
				_hexIndex = strResult.IndexOf(_keyStart, _hexIndex);
				if (_hexIndex != -1)
				{
					// _hexIndex counts hex characters, two per byte, so halving gives the byte
					// offset of the match. A match at an odd index starts mid-byte, so it is no
					// record and is skipped.
					intOffsetOfContactSignature = (uint) _hexIndex + 1;
					// Because of the +1 and integer division, index 8 gives (8+1)/2 = 4, the byte
					// where the match starts; odd index 9 would give 5 but is skipped below.
					intOffsetOfContactSignature /= 2;
					_hexIndex += 2;
					// Adding 2 keeps the parity, so this tests whether the match index itself was
					// even.
					if (_hexIndex % 2 == 0)
					{
						blScanRes = this.RecoverContacts(intOffsetOfContactSignature, f_strNK2FilePath);
					}
					// A break leaves intScanIter no greater than NoOfItemsCounter, so the check
					// after the loop cannot turn this false into true.
					if (blScanRes != true)
					{
						break;
					}
				}
			}
		}
		catch (Exception exception)
		{
			m_objLogFile.Error("Error :Exception scanning file" + exception.Message);
			if (this.NK2File != null)
			{
				this.NK2File.Close();
			}
			return false;
		}
		this.NK2File.Close();
		// When the loop ends normally intScanIter is NoOfItemsCounter + 1, so this resets the
		// result to true after a full pass.
		if (NoOfItemsCounter == (intScanIter - 1))
		{
			blScanRes = true;
		}
		return blScanRes;
		}

		/// <summary>
		/// Writes the current contact table as CSV to f_strDestPath and logs success; an exception
		/// gives false.
		/// </summary>
		public bool ExportNK2AsCSV(string f_strDestPath)
		{
		bool blExportResult;
		try
		{
			blExportResult = this.exportDataTableToCSV(this.m_objContactDataTable, f_strDestPath);
			m_objLogFile.Info("export : file " + f_strDestPath + "export successfully as CSV");
			return blExportResult;
		}
		catch (Exception)
		{
			m_objLogFile.Error("Error : Exception exporting file " + f_strDestPath + "As CSV");
		}
		return false;
		}

		/// <summary>
		/// Builds a new PST from f_strDestPath and imports each contact into its Contacts folder as
		/// a vCard; returns the result of exportDataTableToVCard.
		/// </summary>
		public bool ExportNK2AsVCard(string f_strDestPath)
		{
		bool blExportResult;
		try
		{
			blExportResult = this.exportDataTableToVCard(this.m_objContactDataTable, f_strDestPath);
			m_objLogFile.Info("export : file " + f_strDestPath + "export successfully as PST");
			return blExportResult;
		}
		catch (Exception)
		{
			m_objLogFile.Error("Error : Exception exporting file " + f_strDestPath + "As VCard");
		}
		return false;
		}

		/// <summary>
		/// Writes a header of column names and then one line per row, with columns in table order:
		/// Display Name, Email Address, Nick Name, Dropdown Display Name. An empty path or null
		/// table returns false before a file is created; a table with no columns leaves an empty
		/// file and returns true.
		/// </summary>
		public bool exportDataTableToCSV(DataTable f_objContactDataTable, string p_strDestPath)
		{
		int current = 0;
		int percent = 0;
		int iColCount = 0;
		bool[] iArrColHidden;
		string strTempBuffer = "";
		StreamWriter objCsvStreamWriter = null;
		if (f_objContactDataTable == null || p_strDestPath == string.Empty)
		{
			return false;
		}
		try
		{
			objCsvStreamWriter = new StreamWriter(p_strDestPath);
			if (objCsvStreamWriter == null)
			{
				return false;
			}
			iColCount = f_objContactDataTable.Columns.Count;
			if (iColCount <= 0)
			{
				return true;
			}
			// A new bool array is all false, so every column is written.
			iArrColHidden = new bool[iColCount];
			for (int i = 0; i < iColCount; i++)
			{
				if (!iArrColHidden[i])
				{
					objCsvStreamWriter.Write(f_objContactDataTable.Columns[i]);
					if (i < iColCount - 1)
					{
						objCsvStreamWriter.Write(",");
					}
				}
			}
			objCsvStreamWriter.Write(objCsvStreamWriter.NewLine);
			foreach (DataRow objCurrentDataRow in f_objContactDataTable.Rows)
			{
				try
				{
					for (int i = 0; i < iColCount; i++)
					{
						if (!iArrColHidden[i])
						{
							strTempBuffer = "";
							// DBNull cells are written as nothing, leaving just the separating
							// comma.
							if (DBNull.Value.Equals(objCurrentDataRow[i]) == false)
							{
								strTempBuffer = objCurrentDataRow[i].ToString();
								// Rewrites commas, quotes and line breaks so a value cannot split
								// a field or a line.
								removeInvalidCharacters(ref strTempBuffer);
								objCsvStreamWriter.Write(strTempBuffer);
							}
							if (i < iColCount - 1)
							{
								objCsvStreamWriter.Write(",");
							}
						}
					}
					objCsvStreamWriter.Write(objCsvStreamWriter.NewLine);
				}
				catch (Exception exception)
				{
					// A failed row is logged and skipped; the export goes on with the next row.
					NK2Scan.m_objLogFile.Error("exportDataTableToCSV: Exception exporting contacts:" + current + "; Exception 1: " + exception.Message);
				}
				current++;
				// Runs inside the row loop, so Rows.Count is at least 1 here and the division
				// cannot be by zero.
				percent = current * 100 / f_objContactDataTable.Rows.Count;
				if (this.exportProgress != null)
				{
					this.exportProgress(percent);
				}
			}
			objCsvStreamWriter.Close();
			percent = 100;
			if (this.exportProgress != null)
			{
				this.exportProgress(percent);
			}
			return true;
		}
		catch (Exception exception)
		{
			NK2Scan.m_objLogFile.Error("exportDataTableToCSV: Exception exporting contacts:" + current + "; Exception 2: " + exception.Message);
			if (objCsvStreamWriter != null)
			{
				objCsvStreamWriter.Close();
			}
			return false;
		}
		}

		/// <summary>
		/// Logs on to a PST file named from p_destinationPath and returns its default Contacts
		/// folder, or null when any step throws.
		/// </summary>
		private RDOFolder CreatePst(string p_destinationPath)
		{
		RDOSession objSession = new RDOSession();
		RDOFolder objPSTContFolder = null;
		try
		{
			p_destinationPath = p_destinationPath + "\\" + p_destinationPath.Substring(p_destinationPath.LastIndexOf("\\")) + ".pst";
			RDOPstStore objPSTStore = objSession.LogonPstStore(p_destinationPath, 1, p_destinationPath.Substring(p_destinationPath.LastIndexOf("\\")), null, null);
			// Called before GetDefaultFolder is asked for the Contacts folder of the new store.
			objPSTStore.ValidateIPMTree();
			objPSTContFolder = objPSTStore.GetDefaultFolder(rdoDefaultFolders.olFolderContacts);
		}
		catch (Exception exception)
		{
			NK2Scan.m_objLogFile.Error("CreatePst: Exception exporting contacts:" + exception.Message);
		}
		return objPSTContFolder;
		}

		private bool exportDataTableToVCard(DataTable p_dataTableObj, string p_strDestPath)
		{
		bool blvCard;

		RDOFolder objContFolder = CreatePst(p_strDestPath);
		if (objContFolder == null)
		{
		return false;
		}
		// vCards are staged under a Temp folder in the current working directory, created if
		// absent.
		string strTempFolder = Directory.GetCurrentDirectory();
		strTempFolder = strTempFolder + "\\" + "Temp";
		if (!Directory.Exists(strTempFolder))
		{
			Directory.CreateDirectory(strTempFolder);
		}
		if (p_dataTableObj == null || strTempFolder == string.Empty)
		{
			return false;
		}
		string strVCardContent = "";
		string strColValue = "";
		int percent = 0;
		int previousPercent = 0;
		int iProgress = 0;
		blvCard = true;
		try
		{
			// A row that throws is logged, marks the result false and is skipped; the remaining
			// rows are still exported, and a final 100 percent is always reported.
			foreach (DataRow objCurrentDataRow in p_dataTableObj.Rows)
			{
				try
				{
					strVCardContent = "BEGIN:VCARD";
					strVCardContent += "\r\n" + "VERSION:2.1";
					if (objCurrentDataRow["Display Name"].ToString() != "")
					{
						// Trailing NUL characters, which Unicode values read from the file can end
						// with, are trimmed before the value goes into the card.
						strColValue = objCurrentDataRow["Display Name"].ToString().TrimEnd(new char[] {'\0'});
						strVCardContent += "\r\n" + "FN;CHARSET=UTF-8:" + strColValue;
					}
					if (objCurrentDataRow["Email Address"].ToString() != "")
					{
						strColValue = objCurrentDataRow["Email Address"].ToString().TrimEnd(new char[] {'\0'});
						strVCardContent += "\r\n" + "EMAIL;PREF;INTERNET;CHARSET=UTF-8:" + strColValue;
					}
					if (objCurrentDataRow["Nick Name"].ToString() != "")
					{
						strColValue = objCurrentDataRow["Nick Name"].ToString().TrimEnd(new char[] {'\0'});
						strVCardContent += "\r\n" + "NICKNAME;CHARSET=UTF-8:" + strColValue;
					}
					iProgress++;
					// Progress counts every row reached, and fires only after it has moved at
					// least 5 points since the last report.
					percent = iProgress * 100 / p_dataTableObj.Rows.Count;
					if ((this.exportProgress != null) && (percent - previousPercent) >= 5)
					{
						this.exportProgress(percent);
						previousPercent = percent;
					}
					strVCardContent += "\r\n" + "END:VCARD";
					strVCardContent += System.Environment.NewLine;
					// The file name uses the running row count, so each row writes its own
					// temporary file, which is deleted once imported.
					string strTempFileName = strTempFolder + "\\" + "Recovered_Contact_" + iProgress.ToString() + ".vcf";
					this.SaveVCard(strTempFileName, strVCardContent);
					RDOContactItem objcontact = (RDOContactItem) objContFolder.Items.Add(rdoItemType.olContactItem);
					objcontact.Import(strTempFileName, 6);
					objcontact.Save();
					File.Delete(strTempFileName);
					strVCardContent = "";
				}
				catch (Exception exception)
				{
					NK2Scan.m_objLogFile.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + iProgress + "; Exception 1: " + exception.Message);
					blvCard = false;
				}
			}
		}
		catch (Exception exception)
		{
			NK2Scan.m_objLogFile.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + exception.Message);
			blvCard = false;
		}
		percent = 100;
		if (this.exportProgress != null)
		{
			this.exportProgress(percent);
		}
		return blvCard;
		}

		/// <summary>
		/// Writes data as UTF-8 without a byte order mark, matching the CHARSET=UTF-8 parameters in
		/// the card, and returns false if creating or writing the file throws.
		/// </summary>
		private bool SaveVCard(string strDestination, string data)
		{
		try
		{
			FileStream tempStream = File.Create(strDestination);
			TextWriter tempWriter = new StreamWriter(tempStream, new UTF8Encoding(false));
			tempWriter.Write(data);
			tempWriter.Close();
			tempStream.Close();
		}
		catch (Exception exception)
		{
			m_objLogFile.Error("Couldn't create file " + strDestination + " Exception : " + exception.Message);
			return false;
		}
		return true;
		}


		/// <summary>
		/// Changes the value in place for CSV: "a\r\nb" becomes "a;b" because CRLF is replaced
		/// before lone \n (to ';') and lone \r (to a space); both quote marks become a backquote
		/// and commas become ';'.
		/// </summary>
		private static void removeInvalidCharacters(ref string f_strTempValue)
		{
		try
		{
			if (f_strTempValue.Contains("\r\n"))
			{
				f_strTempValue = f_strTempValue.Replace(Environment.NewLine, ";");
			}
			if (f_strTempValue.Contains("\n"))
			{
				f_strTempValue = f_strTempValue.Replace("\n", ";");
			}
			if (f_strTempValue.Contains("\r"))
			{
				f_strTempValue = f_strTempValue.Replace("\r", " ");
			}
			if (f_strTempValue.Contains("\""))
			{
				f_strTempValue = f_strTempValue.Replace("\"", "`");
			}
			if (f_strTempValue.Contains("'"))
			{
				f_strTempValue = f_strTempValue.Replace("'", "`");
			}
			if (f_strTempValue.Contains(","))
			{
				f_strTempValue = f_strTempValue.Replace(",", ";");
			}
		}
		catch (Exception)
		{
		}
		}

		/// <summary>
		/// Returns false only for an empty or null path; a missing file throws from FileStream and
		/// goes to the caller's catch. An empty file is logged but still counts as opened.
		/// </summary>
		public bool OpenFile(string f_strFile)
		{
		if (f_strFile == "" || f_strFile == null || f_strFile.Length <= 0)
		{
			m_objLogFile.Error("Error :open file :" + f_strFile);
			return false;
		}
		// FileShare.ReadWrite lets the file be opened while another process has it open for
		// writing.
		this.NK2File = new BinaryReader(new FileStream(f_strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

		if (this.NK2File == null)
		{
			m_objLogFile.Error("Error :open file :" + f_strFile);
			return false;
		}
		if (this.NK2File.BaseStream.Length == 0)
		{
			m_objLogFile.Error("Error :open file : File size 0" + f_strFile);
		}
		m_objLogFile.Info("Open : File" + f_strFile + "opened successfully");
		return true;
		}

		/// <summary>
		/// Escapes a value for a DataTable LIKE pattern: *, %, [ and ] are wrapped in brackets and
		/// a single quote is doubled, so "a*b'" becomes "a[*]b''".
		/// </summary>
		private static string EscapeFilterValue(string p_strValue)
		{
		StringBuilder objEscaped = new StringBuilder();
		foreach (char chValue in p_strValue)
		{
			if (chValue == '*' || chValue == '%' || chValue == '[' || chValue == ']')
			{
				objEscaped.Append('[').Append(chValue).Append(']');
			}
			else if (chValue == '\'')
			{
				objEscaped.Append("''");
			}
			else
			{
				objEscaped.Append(chValue);
			}
		}
		return objEscaped.ToString();
		}

		/// <summary>
		/// Builds a Select filter from one of two inputs: an all-field text alone matches it
		/// anywhere in nickname, display name or email; a first-name text alone matches display
		/// names starting with any one of its characters, so "AB" gives LIKE 'A%' OR LIKE 'B%'.
		/// "#ALL#" in either returns every row. Any other combination returns an empty table with
		/// no columns. Results are sorted by display name; an exception returns null.
		/// </summary>
		public DataTable GetContacts(string p_strFirstNameFilter, string p_strAllFieldFilter)
		{
		string strFilterExpression = string.Empty;
		DataTable objFilteredDataTable = new DataTable();
		if ((p_strFirstNameFilter == null || p_strFirstNameFilter == string.Empty) && (p_strAllFieldFilter != null && p_strAllFieldFilter != string.Empty && p_strAllFieldFilter != "#ALL#"))
		{
			string strEscapedFilter = EscapeFilterValue(p_strAllFieldFilter);
			strFilterExpression = "[Nick Name] LIKE '" + "%" + strEscapedFilter + "%'" + " OR ";
			strFilterExpression = strFilterExpression + "[Display Name] LIKE '" + "%" + strEscapedFilter + "%'" + " OR ";
			strFilterExpression = strFilterExpression + "[Email Address] LIKE '" + "%" + strEscapedFilter + "%'";
		}
		else
		{
			if ((p_strFirstNameFilter != null && p_strFirstNameFilter != string.Empty) && (p_strAllFieldFilter == null || p_strAllFieldFilter == string.Empty) && p_strFirstNameFilter != "#ALL#")
			{
				char[] arrTempChar = p_strFirstNameFilter.ToCharArray();
				for (int iIndex = 0; iIndex < arrTempChar.Length; iIndex++)
				{
					strFilterExpression += "[Display Name] LIKE '" + EscapeFilterValue(arrTempChar[iIndex].ToString()) + "%'";
					if (iIndex < arrTempChar.Length - 1)
					{
						strFilterExpression += " OR ";
					}
				}
			}
			else
			{
				if (p_strFirstNameFilter == "#ALL#" || p_strAllFieldFilter == "#ALL#")
				{
					strFilterExpression = "";
				}
				else
				{
					return objFilteredDataTable;
				}
			}
		}
		try
		{
			objFilteredDataTable = new DataTable();
			if (this.m_objContactDataTable != null)
			{
				// Clone copies only the columns, so the result holds just the rows imported below.
				objFilteredDataTable = this.m_objContactDataTable.Clone();
			}
			objFilteredDataTable.Rows.Clear();
			if (this.m_objContactDataTable != null && this.m_objContactDataTable.Rows != null)
			{
				DataRow[] dataRow = this.m_objContactDataTable.Select(strFilterExpression, "[Display Name] ASC");
				foreach (DataRow dr in dataRow)
				{
					objFilteredDataTable.ImportRow(dr);
				}
			}
			return objFilteredDataTable;
		}
		catch (Exception exception)
		{
			NK2Scan.m_objLogFile.Fatal("GetContacts: Exception getting contacts for filter:" + strFilterExpression + "; Exception : " + exception.Message);
			return null;
		}
		}

		/// <summary>
		/// Sends the whole contact table to ExportDataTableAsSuggCon and logs success; an exception
		/// gives false.
		/// </summary>
		public bool exportAsSuggCon()
		{
		bool blExportResult;
		try
		{
			blExportResult = this.ExportDataTableAsSuggCon(this.m_objContactDataTable);
			m_objLogFile.Info("export : dataTable exported successfully as Suggested Contacts");
			return blExportResult;
		}
		catch (Exception)
		{
			m_objLogFile.Error("Error : Exception exporting file  As Suggested Contacts");
		}

		return false;
		}

		/// <summary>
		/// Logs on to the default profile, and adds one contact to the Suggested Contacts folder of
		/// the default store for each row that has a display name or an email. Rows with both empty
		/// are skipped but still advance the progress percentage. Returns false if logon or folder
		/// lookup fails.
		/// </summary>
		public bool ExportDataTableAsSuggCon(DataTable f_objContactDataTable)
		{
		RDOSession objSession = null;
		IRDOFolder objSuggFolder = null;
		IRDOStore objDefStore = null;
		IRDOContactItem objContact = null;
		IRDOItems objItems = null;
		try
		{
			objSession = new RDOSession();
			objSession.Logon("", null, null, null, null, null);
			objDefStore = objSession.Stores.DefaultStore;
			objSuggFolder = objDefStore.GetDefaultFolder(rdoDefaultFolders.olFolderSuggestedContacts);
			objItems = objSuggFolder.Items;
		}
		catch (Exception)
		{
			m_objLogFile.Error("Error : LogOn session class:NK2Scan, ExportDataTableAsSuggCon");
			if (objSession != null)
			{
				objSession.Logoff();
			}
			return false;
		}

		int counter = 0;
		int percentage = 0;
		foreach (DataRow Row in f_objContactDataTable.Rows)
		{
			try
			{
				counter++;
				percentage = counter * 100 / f_objContactDataTable.Rows.Count;
				//Add Item to Suggested Contacts
				if (Row["Display Name"].ToString() != "" || Row["Email Address"].ToString() != "")
				{
					objContact = (RDOContactItem) objItems.Add(objSuggFolder.DefaultItemType);
					//Set the item fields
					objContact.FullName = Row["Display Name"].ToString();
					objContact.FileAs = Row["Display Name"].ToString();
					objContact.Email1Address = Row["Email Address"].ToString();
					objContact.Email1DisplayName = Row["Dropdown Display Name"].ToString();
					objContact.NickName = Row["Nick Name"].ToString();
					//Save the new item
					objContact.Save();
				}
				//Write percent progress to label
				if (this.exportProgress != null)
				{
					exportProgress(percentage);
				}
			}
			catch (Exception)
			{
				m_objLogFile.Error("Error : Exporting data rows");
				// One failing row stops the export. Contacts already saved stay in the folder.
				objSession.Logoff();
				return false;
			}
		}
		objSession.Logoff();
		return true;
		}
		/// <summary>
		/// Both events pass a whole percentage from 0 to 100.
		/// </summary>
		public delegate void RecoverProgress(int Percentage);
		public delegate void NK2ExportProgress(int Percentage);

	}
}
