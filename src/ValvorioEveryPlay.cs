/*
 * Holds static recording state: a status, a recording opt-in flag kept in PlayerPrefs, a
 * permission level, and a nested RecordingController that follows game events between Ready,
 * Recording, Paused and Unavailable. Each property raises its event only when the value actually
 * changes. setAsEnabled and setAsDisabled switch the controller and the overall status together.
 * RecordingModeController loads and caches the chosen mode; its session methods have empty bodies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ValvorioEveryPlay : MonoBehaviour
{
	public enum RecordingMode
	{
		GameOnly,
		AudioOnly,
		FaceCam
	}
	
	public enum RecordingPermission
	{
		Default,
		AudioRecordingAllowed,
		FaceCamAndAudioAllowed
	}
	
	public enum RecordingStatus
	{
		Unavailable,
        Ready,
        Recording,
        Paused
	}
	
	public enum Status
	{
		Initializing,
		NotAvailable,
		Ready
	}
	
	private const string KEY_IS_RECORDING_ENABLED	= "AllowRecording";
	/// <summary>
	/// Because the stored value is compared with &gt; 0, a never-saved preference reads as
	/// disabled.
	/// </summary>
	private const int DEFAULT_IS_RECORDING_ENABLED	= -1;
	
	
	private static Status m_status;
	private static RecordingController recorder;
	
	public static bool isFaceCamEnabled;
	
	/// <summary>
	/// Null means not yet read from PlayerPrefs.
	/// </summary>
	private static bool? m_isRecordingEnabled;
	private static RecordingPermission m_recordingPermission;
	
	
	public static event Action<RecordingStatus> recordingStatusChanged;
	private static void dispatchRecordingStatusChange(RecordingStatus _status)
	{
		if(recordingStatusChanged != null)
		{
			recordingStatusChanged(_status);
		}
	}
	
	/// <summary>
	/// Reports Unavailable until setAsEnabled has created the controller.
	/// </summary>
	public static RecordingStatus getRecordingStatus()
	{
		if(recorder == null)
		{
			return RecordingStatus.Unavailable;
		}
		
		return recorder.status;
	}
	
	public static event Action<Status> statusChangedEvent;
	public static Status status
	{
		get { return m_status; }
		private set
		{	
			// m_status is assigned before the event fires, so listeners receive the new status.
			Status previous = m_status;
			m_status = value;

			// m_status starts at Initializing, so initialize's first assignment raises nothing and
			// the switch to NotAvailable raises one event.
			if( (previous != value) && (statusChangedEvent != null) )
			{
				statusChangedEvent(m_status);
			}
		}
	}
	
	#region QUALITY STUFF MIGHT BE USEFUL
	private static void handleQualityLevelChange(RunnerQuality.QualityLevel _level)
	{
		// The argument is ignored; the quality level is read again from RunnerQuality.
		bool isHighQuality = RunnerQuality.currentLevel == RunnerQuality.QualityLevel.high;
		
		setHiQualityMode(isHighQuality);
	}
	
	private static void setHiQualityMode(bool _isHighQuality)
	{
	}
	
	#endregion
	
	public static void initialize()
	{
		status = Status.Initializing;	
		status = Status.NotAvailable;
	}
	
	private static void setAsEnabled()
	{
		// Removing before adding keeps exactly one subscription when this runs repeatedly.
		RunnerQuality.qualityChanged -= handleQualityLevelChange;
		RunnerQuality.qualityChanged += handleQualityLevelChange;
		handleQualityLevelChange(RunnerQuality.currentLevel);
		
		status = Status.Ready;
		
		// The controller is created once; later enables reuse it and set it Ready.
		if(recorder == null)
		{
			recorder = new RecordingController();
		}
		else
		{
			recorder.enable();
		}
		
		RecordingModeController.initialize();
		
	}
	
	private static void setAsDisabled()
	{
		status = Status.NotAvailable;
		
		if(recorder != null)
		{
			recorder.disable();
		}
	}
	
	private static void everyPlayReadyHandler(bool _isEnabled)
	{
		//Invoked when the event is dispatched
		setAsDisabled();
	}
	
	public static void openCommunity()
	{
	}
	
	public static void playLastRecording()
	{
		
	}
	
	public static void shareLastRecording()
	{
		
	}
	
	public static bool isRecordingEnabled
	{
		get
		{
			// Loaded lazily: a stored 1 gives true, while a stored 0 or a missing key (-1) gives
			// false.
			if(m_isRecordingEnabled != null)
			{
				return (bool) m_isRecordingEnabled;
			}
			else
			{
				#pragma warning disable
				m_isRecordingEnabled = (PlayerPrefs.GetInt(KEY_IS_RECORDING_ENABLED, DEFAULT_IS_RECORDING_ENABLED) > 0);
				#pragma warning restore
				
				return (bool) m_isRecordingEnabled;
			}
		}
		
		set
		{
			// The first set always writes, because the cache is still null; after that, equal
			// values are skipped.
			if( (m_isRecordingEnabled != null) && m_isRecordingEnabled == value)
			{
				return;
			}
			
			m_isRecordingEnabled = value;
			
			PlayerPrefs.SetInt(KEY_IS_RECORDING_ENABLED, value ? 1 : 0);
			
			if(recordingEnabledChangedEvent != null)
			{
				recordingEnabledChangedEvent((bool) m_isRecordingEnabled);
			}
		}
	}
	
	public static void toggleFaceCam()
	{
		isFaceCamEnabled = !isFaceCamEnabled;
		isFaceCamEnabled = false;
	}
	
	private static void faceCamRequestHandler(bool _isPermitted)
	{
		isFaceCamEnabled = false;
	}
	
	public static RecordingPermission recordingPermission
	{
		get
		{
			return m_recordingPermission;
		}
		
		set
		{
			// Only a real change raises recordingPermissionChangeEvent.
			if(value == m_recordingPermission)
			{
				return;
			}
			
			m_recordingPermission = value;
			
			if(recordingPermissionChangeEvent != null)
			{
				recordingPermissionChangeEvent(m_recordingPermission);
			}
		}
	}
	
	public static event Action<bool> recordingEnabledChangedEvent;
	public static event Action<RecordingPermission> recordingPermissionChangeEvent;
	
	public static void toggleRecording()
	{
		isRecordingEnabled = !isRecordingEnabled;
	}
	
	/// <summary>
	/// Subscribes once to game events: start on game start, pause on the fail view or pause menu,
	/// and finish when the victory effects end or the level exits.
	/// </summary>
	private class RecordingController
	{
		public bool hasRecordedClip;
		
		public RecordingController()
		{
			Game.gameStarted -= start; Game.gameStarted += start;
			
			FailView.viewShowingEvent -= pause; FailView.viewShowingEvent += pause;
			
			GamePause.paused.onEnterEvent -= pause; GamePause.paused.onEnterEvent += pause;
			
			ChallengeView.noMoreEffectsEvent -= finishFromVictoryView; ChallengeView.noMoreEffectsEvent += finishFromVictoryView;
			Game.levelWillExitEvent -= finish; Game.levelWillExitEvent += finish;
			
			// m_status defaults to Unavailable, so this raises recordingStatusChanged with Ready.
			status = RecordingStatus.Ready;
		}
		
		public enum ClipStatus
		{
			NoneReady,
			Recording,
			HasClip
		}
		
		private RecordingStatus m_status;
		
		public RecordingStatus status
		{
			get { return m_status; }
			
			set
			{
				if(value != m_status)
				{
					m_status = value;
					dispatchRecordingStatusChange(m_status);
				}
			}
		}
		
		public ClipStatus clipStatus;
		
		public void enable()
		{
			status = RecordingStatus.Ready;
		}
		
		public void disable()
		{
			// A clip in progress is finished before the controller goes Unavailable; repeated
			// calls do nothing.
			if(status != RecordingStatus.Unavailable)
			{
				if(clipStatus == ClipStatus.Recording)
				{
					finish();
				}
				status = RecordingStatus.Unavailable;
			}
		}
		
		private void start()
		{
			// A disabled recorder (Unavailable) records nothing until enable sets it Ready.
			if(ValvorioEveryPlay.isRecordingEnabled == false || status == RecordingStatus.Unavailable)
			{
				return;
			}
			
			// A mode session starts only for modes other than GameOnly and when a non-default
			// permission is set.
			if(RecordingModeController.selectedMode != RecordingMode.GameOnly && recordingPermission != RecordingPermission.Default)
			{
				RecordingModeController.startSession();
			}
			
			// Here status can only be Recording or Paused. For example, a game starting while
			// Paused first closes that clip (back to Ready, HasClip) and then records anew.
			if(status != RecordingStatus.Ready)
			{
				finish(); //Means that a clip was still playing
			}
			
			status = RecordingStatus.Recording;
			clipStatus = ClipStatus.Recording;
		}
		
		private void pause()
		{
			// Only a running recording pauses; other states ignore the event.
			if(status == RecordingStatus.Recording)
			{
				status = RecordingStatus.Paused;
			}
		}
		
		private void resume()
		{
			if(status == RecordingStatus.Paused)
			{
				status = RecordingStatus.Recording;
			}
		}
		
		private void finishFromVictoryView(ChallengeView.VictoryStatus _status)
		{
			finish();
		}
		
		private void finish()
		{
			// Acts only in the middle of a clip, so a level exit after the victory event changes
			// nothing.
			if(status == RecordingStatus.Recording || status == RecordingStatus.Paused)
			{
				RecordingModeController.stopSession();
				
				status = RecordingStatus.Ready;
				clipStatus = ClipStatus.HasClip;
				
				hasRecordedClip = true;
			}
		}
		
		private void onRecordingStopped()
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("partyNum", LevelPlayData.lastLoadedLevel.partyNumber);
			parameters.Add("levelNum", LevelPlayData.lastLoadedLevel.trackNumber);
			// Combines both numbers, for example party 2 and track 5 give "2-5".
			parameters.Add("partyLevelNum", LevelPlayData.lastLoadedLevel.partyNumber + "-" + LevelPlayData.lastLoadedLevel.trackNumber);
			parameters.Add("time", LevelPlayData.getPlayTimeInMilliseconds());
			parameters.Add("tries", LevelPlayData.newTriesTotal);
			// True only when the level has been finished exactly once.
			parameters.Add("firstWin", (LevelPlayData.lastLoadedLevel.levelSerializeable.finishedTotal == 1));
		}
	}
	
	public static class RecordingModeController
	{
		private const string KEY_RECORDING_MODE					= "RecordingMode";
		private const int DEFAULT_RECORDING_MODE				= -1;
		
		private static RecordingMode? m_selectedMode;
		public static RecordingMode selectedMode
		{ 
			get
			{
				if(m_selectedMode != null)
				{
					return (RecordingMode) m_selectedMode;
				}
				else
				{
					// The saved int is matched against each enum value (0 GameOnly, 1 AudioOnly, 2
					// FaceCam). The default -1 matches none, so the mode falls back to GameOnly.
					int savedMode = PlayerPrefs.GetInt(KEY_RECORDING_MODE, DEFAULT_RECORDING_MODE);
					
					Array values = Enum.GetValues(typeof(RecordingMode));
					foreach(int index in values)
					{
						RecordingMode curCycle = (RecordingMode) index;
						int value = (int) curCycle;
						
						if(savedMode == value)
						{
							// Assigning through the property caches the mode and raises
							// recordingModeChangedEvent on first load.
							selectedMode = curCycle;
							break;
						}
					}
					
					if(m_selectedMode == null)
					{
						selectedMode = RecordingMode.GameOnly;
					}
					
					return (RecordingMode) m_selectedMode;
				}
			}
			
			set
			{
				// The first assignment always raises the event; later ones only when the mode
				// changes.
				if(m_selectedMode != null && (RecordingMode) m_selectedMode == value)
				{
					return;
				}
				
				m_selectedMode = value;
				
				if(recordingModeChangedEvent != null)
				{
					recordingModeChangedEvent( (RecordingMode) m_selectedMode );
				}
			}
		}
		
		public static event Action<RecordingMode> recordingModeChangedEvent;
		
		
		public static void initialize()
		{
			// Starts the permission check as not granted.
			checkForRecordingPermission(false);
		}
		
		private static void checkForModeSelectionChange(RecordingMode _mode)
		{
		}
		
		private static void checkForRecordingPermission(bool _isPermissionGranted)
		{
		}
		
		public static void startSession()
		{
		}
		
		public static void stopSession()
		{
		}
	}
}
