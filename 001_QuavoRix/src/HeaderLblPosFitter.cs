/*
 * Keeps a reference to a horizontal layout group, set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderLblPosFitter : MonoBehaviour
{
    [SerializeField]
    private HorizontalLayoutGroup layoutGroup;
    
    void Awake()
    {
        
    }
}
