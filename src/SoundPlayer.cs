/*
 * Plays background music from the attached AudioSource and plays sound effects picked by name. It
 * follows the "music" and "sound" PlayerPrefs switches, where the default 1 means on. It also
 * passes the Escape (back) key on to the SDK's quit call, at most once every half second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundPlayer : MonoBehaviour
{
    public AudioClip jump;
    public AudioClip button;
    public AudioClip figure;
    public AudioClip star;
    public AudioClip death;
    public AudioClip win;

    private AudioSource aSource;

    private void Start()
    {
        aSource = GetComponent<AudioSource>();

        if(PlayerPrefs.GetInt("music",1)== 1)
        {
            aSource.Play();
        }
    }
    /// <summary>
    /// Stops Back from firing again within 0.5 s. C re-arms it; Invoke finds C by name, so
    /// renaming C breaks this.
    /// </summary>
    bool zai = true;
    private void Update()
    {
        // Back key
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && zai)
        {
            zai = false;
            SDKManager.GetInstance().Quit_Unity();
            Invoke("C", 0.5f);
        }

    }

    public void C()
    {
        zai = true;
    }

    public void PlaySound(string name)
    {
        // "music" reads the setting again and starts or stops the source; it then goes on to the
        // sound check below but matches no effect.
        if(name == "music")
        {
            if (PlayerPrefs.GetInt("music", 1) == 1)
            {
                aSource.Play();
            }
            else
            {
                aSource.Stop();
            }
        }
        // With sound off, every name returns here, while the music toggle above still takes
        // effect.
        if(PlayerPrefs.GetInt("sound", 1) == 0)
        {
            return;
        }

        // A name that matches none of the checks below plays nothing.
        if (name == "button")
        {
            aSource.PlayOneShot(button);
        }
        if (name == "jump")
        {
            aSource.PlayOneShot(jump);
        }
        if (name == "figure")
        {
            aSource.PlayOneShot(figure);
        }

        if (name == "star")
        {
            aSource.PlayOneShot(star);
        }
        if (name == "death")
        {
            aSource.PlayOneShot(death);
        }
        if (name == "win")
        {
            aSource.PlayOneShot(win);
        }
    }
}
