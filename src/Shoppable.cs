/*
 * Empty marker; ObjectToClick shows the shop hint when an aimed object carries it.
 */
using UnityEngine;

public class Shoppable : MonoBehaviour
{
    
}
