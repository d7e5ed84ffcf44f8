/*
 * Turns the power-up effect on and off. Play starts both particle systems, sends "Play" to sphere
 * and plays the power-on sound; Stop undoes each of these steps.
 */
using UnityEngine;

public class EffectPlayerPower : MonoBehaviour {
    public GameObject trail;
    public GameObject sphere;
    public float lifetime;
    public ParticleSystem particle1;
    public ParticleSystem particle2;
    bool isPlay;

    private void Awake()
    {
        
    }

    public void Play()
    {
        // The isPlay guard makes a repeated Play or Stop call do nothing, so each sound plays only
        // once per change of state.
        if (isPlay)
            return;

        isPlay = true;
        particle1.Play();
        particle2.Play();
        sphere.SendMessage("Play");
        SoundGameplayManger.cur.PowerOn();
    }

    public void Stop()
    {
        if (!isPlay)
            return;

        isPlay = false;
        particle1.Stop();
        particle2.Stop();
        sphere.SendMessage("Stop");
        SoundGameplayManger.cur.PowerOff();
    }
}
