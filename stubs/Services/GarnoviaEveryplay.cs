// Stand-in for the Everyplay gameplay-recording service behind the game's GarnoviaEveryplay
// wrapper: the service cannot be had, so nothing is recorded. The wrapper keeps the recording
// state (initialised, recording, paused) and writes each call to the log. Recording calls change
// the state only once Initialize() has been called.
using UnityEngine;

public class GarnoviaEveryplay : MonoBehaviour
{
    public bool isInitialized { get; private set; }
    public bool isRecording { get; private set; }
    public bool isPaused { get; private set; }

    private static GarnoviaEveryplay _instance = null;
    public static GarnoviaEveryplay Instance {
        get { return RequestInstance(); }
    }

    private static GarnoviaEveryplay RequestInstance()
    {
        if (_instance == null)
        {
            GameObject containObject = new GameObject { name = "GarnoviaEveryplay" };
            _instance = containObject.AddComponent<GarnoviaEveryplay>();
            DontDestroyOnLoad(containObject);
        }

        return _instance;
    }

    void Awake()
    {
        if (!_instance)
            _instance = this;
    }

    public void Initialize()
    {
        Debug.Log("GarnoviaEveryplay|Initialize|isInitialized: " + isInitialized);
        isInitialized = true;
    }

    public void StartRecording()
    {
        Debug.Log("GarnoviaEveryplay|StartRecording" + State());
        if (!isInitialized) return;
        isRecording = true;
        isPaused = false;
    }

    public void StopRecording()
    {
        Debug.Log("GarnoviaEveryplay|StopRecording" + State());
        if (!isInitialized) return;
        isRecording = false;
        isPaused = false;
    }

    public void PauseRecording()
    {
        Debug.Log("GarnoviaEveryplay|PauseRecording" + State());
        if (!isInitialized || !isRecording) return;
        isPaused = true;
    }

    public void ResumeRecording()
    {
        Debug.Log("GarnoviaEveryplay|ResumeRecording" + State());
        if (!isInitialized || !isRecording) return;
        isPaused = false;
    }

    private string State()
    {
        return "|isInitialized: " + isInitialized + "|isRecording: " + isRecording + "|isPaused: " + isPaused;
    }
}
