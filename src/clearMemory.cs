/*
 * Deletes every saved PlayerPrefs entry as soon as this object starts.
 */
using UnityEngine;

public class ClearMemory : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.DeleteAll();
    }
    
    void Update()
    {
    }
}
