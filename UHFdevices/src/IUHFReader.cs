using System;
using System.Collections.Generic;

namespace UHFdevices
{
/// <summary>
/// Specifies the interface to a UHF reader that is required by this library.
/// </summary>
	public interface IUHFReader
	{
		// Asynchronous methods are part of the interface
		#region Events

		// Write lock & lock data events
		//
		/// <summary>
		/// This event is raised each time the lock state of a memory bank in a tag is changed.
		/// The RfidTag instance returned by the event contains the EPC of the tag.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="SetTagBlockLockState(string, int, bool, bool)"/>
        event System.EventHandler TagBlockLockStateChangedEvent;

		/// <summary>
		/// This is raised by SetTagBlockLockState once the command has completed.
		/// The list of tags affected is contained in the RfidTag instances handed back with the call.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="SetTagBlockLockState(string, int, bool, bool)"/>
        event System.EventHandler TagBlockLockStateChangeCompletedEvent;

		// EPC inventory events
		//
		/// <summary>
		/// This event is raised each time a tag is singulated and its EPC read.  It hands back an instance of RfidTag 
		/// which contains the EPC of the tag.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="EPCRead(bool, bool)"/>
        event System.EventHandler EPCReadEvent;

		/// <summary>
		/// This is raised by EPCRead once the command has completed inventory.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="EPCRead(bool, bool)"/>
		event System.EventHandler EPCReadInventoryCompletedEvent;

		/// <summary>
		/// This is raised by EPCRead once the command has completed.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="EPCRead(bool, bool)"/>
        event System.EventHandler EPCReadCompletedEvent;

		// Plain read events
		//
		/// <summary>
		/// This event is raised each time a tag is singulated and the target memory bank read.  It hands back an instance of RfidTag 
		/// which contains the EPC of the tag.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="ReadDataFromTag(string, int, int, bool, bool)"/>
        event System.EventHandler DataReadEvent;

		/// <summary>
		/// This is raised by ReadDataFromTag once the command has completed inventory.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="ReadDataFromTag(string, int, int, bool, bool)"/>
        event System.EventHandler DataReadInventoryCompletedEvent;

		/// <summary>
		/// This is raised by ReadDataFromTag once the command has completed.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="ReadDataFromTag(string, int, int, bool, bool)"/>
        event System.EventHandler ReadDataCompletedEvent;

		// Write data events
		//
		/// <summary>
		/// This event is raised each time data is written to a tag.
		/// The RfidTag instance returned by the event contains the EPC of the tag.
		/// </summary>
		/// <seealso cref="RfidTag"/>
        event System.EventHandler DataWrittenEvent;

		/// <summary>
		/// This is raised once WriteDataOnTag has completed.
		/// </summary>
		/// <seealso cref="RfidTag"/>
		/// <seealso cref="WriteDataOnTag(string, string, int, bool, bool)"/>
        event System.EventHandler WriteDataCompletedEvent;

		// Kill tag events
		//
		/// <summary>
		/// This event is raised each time a tag has been killed.
		/// The RfidTag instance returned by the event contains the EPC of the tag.
		/// </summary>
		/// <seealso cref="RfidTag"/>
        event System.EventHandler TagKilledEvent;

		/// <summary>
		/// This is raised once KillTag has completed.
		/// </summary>
		/// <seealso cref="RfidTag"/>
        event System.EventHandler KillTagCompletedEvent;

		// Asynchronous exceptions
		/// <summary>
		/// An event raised in response to exceptions occurring during asynchronous reader operations.
		/// </summary>
		event AsyncExceptionEventHandler AsynchronousExceptionEvent;

		#endregion Events

		#region Methods
		
		/// <summary>
		/// Passwords are stored in a numbered slot on the reader and later made active with the
		/// matching Load call, so Save and Load must use the same slot.
		/// </summary>
		void SaveAccessPasswordOnReader(string accessPassword, int slot);
		void LoadAccessPassword(int slot);
		void SaveKillPasswordOnReader(string killPassword, int slot);
		void LoadKillPassword(int slot);
		int GetMaxRFPower();
		int GetMinRFPower();
		/// <summary>
		/// Together with SetExpectedTagCount, SetAccessPasswordToUse, SetKillPasswordToUse and
		/// SetMask, this sets state for the tag operations declared further down, so it is called
		/// before starting them.
		/// </summary>
		void SetTagReporting(bool on);
		void SetExpectedTagCount(int count);
		void SetAccessPasswordToUse(string password);
		void SetKillPasswordToUse(string password);
        void ActivateRSSIMeasurement(bool on);
		void SetMask(SelectionMask mask);
        /// <summary>
        /// Only the getter that matches the connection type has meaning; IsUSBBased, IsSerialBased
        /// and IsIPBased tell which one applies.
        /// </summary>
        USBDevice GetUSBDevice();
        string GetCOMPort();
		string GetIPAddress();
		int GetTCPPort();
		int GetBaudRate();
		string GetSerialnumber();
		string GetFirmwareversion();
		string GetHardwareversion();
		ReaderType GetReaderType();
		bool IsIPBased();
        bool IsUSBBased();
        bool IsSerialBased();
		int GetNumberInputPins();
		int GetNumberOutputPins();
		/// <summary>
		/// Each overload pair reads the current value when called without an argument and applies a
		/// new value when given one, returning an int or bool result.
		/// </summary>
		bool RFFieldEnabled();
		bool RFFieldEnabled(bool setting);
		/// <summary>
		/// The value passed to the setting overload is expected to lie between GetMinRFPower and
		/// GetMaxRFPower.
		/// </summary>
		int RFPower();
		int RFPower(int powerSetting);
		bool IsBusy();
		int AntennaSelected();
		int AntennaSelected(int setting);
		void SetOutputPinHigh(int pinNo, bool isHigh);
		bool GetInputPinIsHigh(int pinNo);
		string GetTagHandle();
		void ReaderDirectSend(string toSend);
		string ReaderDirectRead();
		void Close();
		void Dispose();
		/// <summary>
		/// Each operation comes in two forms. The void form with continuously and a break flag runs
		/// asynchronously and reports through events and queues; a continuous run ends only through
		/// the matching Cancel method. The form returning List&lt;string&gt; blocks and hands back
		/// its results directly.
		/// </summary>
		void SetTagBlockLockState(string blockToLock, int mode, bool continuously, bool breakAtLock);
		List<string> SetTagBlockLockState(string blockToLock, int mode, bool untilLocked);
		void CancelContinuousSetTagBlockLockState();
		/// <summary>
		/// Each tag found raises EPCReadEvent. EPCReadInventoryCompletedEvent and then
		/// EPCReadCompletedEvent mark the end, and errors arrive on AsynchronousExceptionEvent
		/// rather than as exceptions thrown to the caller.
		/// </summary>
		void EPCRead(bool continuously, bool breakAtRead);
		List<string> EPCRead(bool untilSuccess);
		void CancelContinuousEPCInventory();
		void ReadDataFromTag(string blockToRead, int offset, int numberBlocks, bool continuously, bool breakAtRead);
		List<string> ReadDataFromTag(string blockToRead, int offset, int numberBlocks, bool untilRead);
		void CancelContinuousReadData();
		/// <summary>
		/// Every operation has its own queue with a Fetch method and an Empty method. Queues that
		/// are never emptied keep growing during continuous runs.
		/// </summary>
		RfidTag FetchNextTagRead();
		void EmptyReadTagQueue();
		RfidTag FetchNextTagLocked();
		void EmptyLockedTagQueue();
		RfidTag FetchNextTagKilled();
		void EmptyKilledTagQueue();
		RfidTag FetchNextTagWritten();
		void EmptyWrittenTagQueue();
		void WriteDataOnTag(string blockToWrite, string dataToWrite, int offset, bool continuously, bool breakAtWrite);
		List<string> WriteDataOnTag(string blockToWrite, string dataToWrite, int offset, bool untilWritten);
		void CancelContinuousWriteData();
		/// <summary>
		/// This overload takes the kill password directly; the other uses the one given to
		/// SetKillPasswordToUse.
		/// </summary>
		void KillTag(string killPasswd, bool continuously, bool breakAtKill);
		void KillTag(bool continuously, bool breakAtKill);
		List<string> KillTag(bool untilKilled);
		void CancelContinuousKillTag();


		#endregion Methods
	}
}
