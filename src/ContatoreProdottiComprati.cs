/*
 * Running count of plants bought by customers, raised by CharacterNavControllerBuy.
 */
using UnityEngine;

public class ContatoreProdottiComprati : MonoBehaviour
{
    public int n_comprati;
}
