/*
 * Concrete subclass of IMenuManager that adds nothing, so all of its menu behaviour comes from
 * that base type.
 */
using TalroDor.Internal;
using TalroDor.Internal.UI;
using TMPro;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TalroDor.Internal.SOEvent;
using Sirenix.OdinInspector;
using HighlightPlus;
using PJ_EasySurvey;
using TalroDor.Internal.Particle;


namespace TalroDor {
namespace Internal {
	public class MenuManager : IMenuManager {
	}
}
}
