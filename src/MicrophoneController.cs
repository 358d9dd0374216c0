/*
 * Listens to the default microphone in 0.4 s chunks. The first chunk whose peak amplitude exceeds
 * the threshold starts buffering samples, and the first later chunk below it stops the microphone
 * and plays the buffer back at a raised pitch. After the clip's length the microphone restarts.
 * Polling runs as a chain of coroutines, each starting the next, and an OnGUI overlay shows the
 * position, the peak and the buffered count.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;


public class MicrophoneController : MonoBehaviour
{

    private AudioClip microphoneClip;

    private int lastReadPositio;
    private float myMax;

    private bool isRecordingMic = false;

    private LinkedList<float> recordData = new LinkedList<float>();


    private float voiceDetectLevel = 0.2f;

    private float clipPlayTime;

    // Use this for initialization
    void Start()
    {
        startMicRecord();
    }



    //開始macrophine錄音
    void startMicRecord()
    {
        recordData.Clear();
        isRecordingMic = false;
        lastReadPositio = 0;

        //開始錄音
        microphoneClip = Microphone.Start(null, true, 600, 44100);

        //檢查是否有麥克風
        while (microphoneClip != null && Microphone.GetPosition(null) <= 0)
        {
        }

        //開始偵測音量
        StartCoroutine(getMicData());
    }


    //取得mic的音量
    IEnumerator getMicData()
    {

        yield return new WaitForSeconds(0.4f);

        int currentPosition = Microphone.GetPosition(null);

        // The gap is zero or negative when nothing new arrived or the looping clip wrapped around,
        // and that chunk is skipped.
        int sz = currentPosition - lastReadPositio;
        if (sz > 0)
        {
            // The whole gap, up to the sample before currentPosition, which is the next one the
            // device writes; at 44100 Hz a 0.4 s wait gives about 17640 samples.
            float[] micSamples = new float[sz];
            microphoneClip.GetData(micSamples, lastReadPositio);

            float maxValue = 0;

            foreach (float f in micSamples)
            {
                // Keeps the largest absolute sample value as the chunk's peak.
                maxValue = (maxValue > Mathf.Abs(f)) ? maxValue : Mathf.Abs(f);
            }
            myMax = maxValue;

            if (isRecordingMic)
            {
                // Recording ends on the first quiet chunk, and that chunk is not added to the
                // buffer.
                if (myMax < voiceDetectLevel)
                {
                    replayRecoredData();
                    // Ends the polling chain; waitToRestartMic restarts it through startMicRecord.
                    yield break;
                }
                else{
                    foreach (float f in micSamples)
                    {
                        recordData.AddLast(f);
                    }
                }

            }
            else
            {
                if (myMax > voiceDetectLevel)
                {
                    isRecordingMic = true;
                    // The loud chunk that triggered recording becomes the start of the buffer.
                    recordData.Clear();
                    foreach (float f in micSamples)
                    {
                        recordData.AddLast(f);
                    }
                }
            }

        }

        lastReadPositio = currentPosition;

        StartCoroutine(getMicData());
    }


    public void replayRecoredData()
    {
        Microphone.End(null);
        float[] soundData = new float[recordData.Count];
        int i = 0;
        foreach (float f in recordData)
        {
            soundData[i] = f;
            i++;
        }

        // Mono, 44100 Hz, not 3D and not streamed, which matches the recording rate.
        AudioClip clip = AudioClip.Create("tom", soundData.Length, 1, 44100, false, false);
        clip.SetData(soundData, 0);


        // audio is this object's AudioSource.
        audio.clip = clip;
        audio.Play();
        audio.loop = false;

        audio.pitch = 1.2f;

        // Unpitched length in seconds: 88200 samples give 2 s, while pitch 1.2 plays in about 1.67
        // s, so the wait outlasts playback.
        clipPlayTime = soundData.Length / 44100.0f;

        StartCoroutine("waitToRestartMic");

    }



    IEnumerator waitToRestartMic()
    {
        yield return new WaitForSeconds(clipPlayTime);

        startMicRecord();
    }




    void OnGUI()
    {
        GUI.Label(new Rect(10, 20, 100, 20), "audio" + audio);
        GUI.Label(new Rect(10, 60, 100, 20), "mic pos:" + Microphone.GetPosition(null));
        GUI.Label(new Rect(10, 70, 100, 20), "myMax:" + myMax);
        GUI.Label(new Rect(10, 80, 100, 20), "recordData:" + recordData.Count());
    }





    // Update is called once per frame
    void Update()
    {

    }


    void OnDestroy()
    {

    }


}
