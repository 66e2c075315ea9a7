/*
 * Holds a toggle and a GameDownload reference, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LobbyTutorialSelectedGame : MonoBehaviour
{
    public Toggle toggle;
    public GameDownload GameDownload;
}
