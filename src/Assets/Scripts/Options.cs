using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Applies and stores the master volume in PlayerPrefs under "volume". The default is 1 (full) when
/// nothing is saved.
/// </summary>
public class Options : MonoBehaviour
{
    [SerializeField]
    private Slider volumeSlider; // Use the default slider type

    private const string VolumeKey = "volume";
    private const float DefaultVolume = 1f; // Default volume

    private void Start()
    {
        LoadVolume();
    }

    /// <summary>
    /// AudioListener.volume is global, so the level holds across scenes. Saving it lets LoadVolume
    /// restore it in the next session.
    /// </summary>
    public void ChangeVolume()
    {
        // Adjust the volume of the sound scene
        AudioListener.volume = volumeSlider.value;

        // Save the volume value for future scenes
        SaveVolume(volumeSlider.value);

        // Optional: Log the volume value for debugging
        Debug.Log("Volume changed to: " + volumeSlider.value);
    }

    private void LoadVolume()
    {
        // Retrieve the saved volume value or use the default volume
        float savedVolume = PlayerPrefs.GetFloat(VolumeKey, DefaultVolume);

        // Set the volume slider to the saved value
        volumeSlider.value = savedVolume;

        // Adjust the volume of the sound scene
        AudioListener.volume = savedVolume;
    }

    private void SaveVolume(float volume)
    {
        // Save the volume value for future scenes
        PlayerPrefs.SetFloat(VolumeKey, volume);
    }
}
