using UnityEngine;

/// <summary>
/// The tutorial's own object is shown while a game is played and hidden at game over, so the next
/// game shows it again.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public void Play()
    {
        gameObject.SetActive(true);
    }

    public void Reset()
    {
        gameObject.SetActive(false);
    }
}
