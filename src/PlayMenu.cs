/*
 * Starts a game through the UI manager as soon as a pointer is pressed on this UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayMenu : MonoBehaviour, IPointerDownHandler
{
    void Start()
    {

    }
    void Update()
    {

    }
    public void OnPointerDown(PointerEventData eventData)
    {
        UiManager.instance.StartGame();
    }
}
