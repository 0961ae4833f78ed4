/*
 * Shows or hides the skin banner by toggling its whole GameObject, and sets its TextMeshPro text.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using TMPro;
using Facebook.Unity;
using System;
using DG.Tweening;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using Random = UnityEngine.Random;

public class GameplaySkinsBanner : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI m_BannerText;
    [SerializeField]
    Animator m_Animator;
    
    public void Display(bool _IsActive)
    {
        gameObject.SetActive(_IsActive);
    }

    public void SetBannerText(string _Text)
    {
        m_BannerText.text = _Text;
    }
}
