/*
 * Destroys the referenced scripts object and quits when the configured identifier differs from the
 * running application's identifier.
 */
using UnityEngine;

public class SecurityManager : MonoBehaviour
{
    public GameObject scriptsGameObject;
    public string appIdentifier;
    void Start()
    {
        if (appIdentifier != Application.identifier)
        {
            Destroy(scriptsGameObject);
            Application.Quit();
        }
    }
}
