/// <summary>
/// Pairs a drop status with the callback to run on finish; both are set once in the constructor and
/// only exposed through read-only properties.
/// </summary>
public class BirthStatus {
	public delegate void OnFinish ();

	public BirthStatus (ref DropStatus dropStatus, OnFinish callback){
		_dropStatus = dropStatus;
		_callback = callback;
	}

	public DropStatus dropStatus { get { return _dropStatus; } }
	public OnFinish callback { get { return _callback; } }
	
	private DropStatus _dropStatus;
	private OnFinish   _callback;
}
