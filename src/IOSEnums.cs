/// <summary>
/// Defines enums for native iOS features. These cover picker modes, dialog results, image formats,
/// plist value types, a yes/no flag, image sources, purchase types and states, device idiom, social
/// actions and events, music playback, editor notifications and ad gravity. Where numbers are
/// explicit they matter when cast. Picker modes start at 1, ISN_InterfaceIdiom uses -1 for
/// Undefined, and ISN_SoomlaEvent runs 1 to 4. ISN_Bool gives Yes the value 0.
/// </summary>
public enum IOSDateTimePickerMode
{
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4
}

public enum IOSDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
}

public enum IOSGalleryLoadImageFormat
{
	PNG,
	JPEG
}

public enum ISD_PlistValueTypes
{
	String,
	Integer,
	Float,
	Boolean,
	Array,
	Dictionary
}

public enum ISN_Bool
{
	Yes,
	No
}

public enum ISN_ImageSource
{
	Library,
	Album,
	Camera
}

public enum ISN_InAppType
{
	Consumable,
	NonConsumable
}

public enum ISN_InterfaceIdiom
{
	Phone = 0,
	Pad = 1,
	Undefined = -1
}

public enum ISN_SoomlaAction
{
	UPDATE_STATUS,
	UPDATE_STORY,
	UPLOAD_IMAGE,
	GET_CONTACTS,
	GET_FEED
}

public enum ISN_SoomlaEvent
{
	STARTED = 1,
	FINISHED = 2,
	CANCELLED = 3,
	FAILED = 4
}

public enum InAppPurchaseState
{
	Purchased,
	Failed,
	Deferred,
	Restored
}

public enum MP_MusicPlaybackState
{
	Stopped,
	Playing,
	Paused,
	MPMInterrupted,
	SeekingForward,
	SeekingBackward
}

public enum MP_MusicRepeatMode
{
	Default,
	None,
	One,
	All
}

public enum MP_MusicShuffleMode
{
	Default,
	Off,
	Songs,
	Albums
}

public enum SA_EditorNotificationType
{
	Message,
	Achievement,
	Leaderboards,
	Error
}

public enum iAdGravity
{
	TOP,
	BOTTOM
}
