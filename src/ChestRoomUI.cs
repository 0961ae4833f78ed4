/*
 * Builds a fixed number of chests at start and sends each chest click to the controller for a
 * prize, spending one key per opening. When the key panel reports that no keys are left, a
 * coroutine reveals either the get-more-keys and continue buttons, if chests remain, or the exit
 * button, if all are open. ResetAndShow restores the chests, keys, counter and buttons for a new
 * round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

public class ChestRoomUI : MonoBehaviour
{
    [SerializeField]
    protected GameObject _chestContainer;
    [SerializeField]
    protected ChestUI _chestPrefab;
    [SerializeField]
    protected Button _getMoreKeysButton;
    [SerializeField]
    protected Button _continueButton;
    [SerializeField]
    protected Button _exitButton;
    [SerializeField]
    protected KeyPanel _keysPanel;
    [SerializeField]
    protected RectTransform _gemTarget;
    [SerializeField]
    protected Transform _gemSpawnParent;
    [SerializeField]
    protected ChestRoomController _chestController;
    /// <summary>
    /// Counts the chests opened this round; it is passed to the controller as the chest number.
    /// </summary>
    int _chestCounter = 0;
    List<ChestUI> _chests = new List<ChestUI>();
    [SerializeField]
    protected int _chestCount;
    IEnumerator _waitToShow;

    internal RectTransform GemCounterRect()
    {
        return _gemTarget;
    }

    internal Transform GemAnimSpawnPosition()
    {
        return _gemSpawnParent;
    }

    protected void Start()
    {
Initialize();
       // The chests are built once and the room starts hidden; a round begins through
       // ResetAndShow.
       Hide();
    }

    void Initialize()
    {
        _chests = new List<ChestUI>();
        for(int i = 0; i< _chestCount; i ++)
        {
            ChestUI chest = Instantiate(_chestPrefab, _chestContainer.transform);
            chest._chestRoom = this;
            _chests.Add(chest);
        }
    }
    public virtual ScriptableObject GetNextReward(Vector3 position)
    {
                // With no keys left it returns null, and the chest that was clicked stays closed.
                if (_keysPanel.LastKey())
                    return null;
                  // The prize is fetched before the counter increments, so the first opening asks
                  // for chest 0.
                  ChestRoomPrize reward = _chestController.GetNextPrize(_chestCounter);
                  _chestCounter++;
                  _keysPanel.RemoveKey();
                  if(_keysPanel.LastKey())
                  {
                      // Stops any pending reveal so that only one coroutine changes the buttons.
                      if (_waitToShow != null)
                          StopCoroutine(_waitToShow);
                      _waitToShow = WaitToShowRVButton();
                      StartCoroutine(_waitToShow);
                  }
                  return reward;
        
    }

    IEnumerator WaitToShowRVButton()
    {
       
        // For example, with 3 keys and 9 chests the counter is 3 when the keys run out, and 3 < 9
        // shows the more-keys and continue buttons.
        if (_chestCounter < _chestCount)
        {
            yield return new WaitForSeconds(0.5f);
            _getMoreKeysButton.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            _continueButton.gameObject.SetActive(true);
            _waitToShow = null;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            _exitButton.gameObject.SetActive(true);
            _waitToShow = null;
        }
    }

    public virtual void SetRewardTexture(Sprite texture, Color col)
    {
        
     }

    public virtual void RevealGuaranteedPrize()
    {
    }

    public virtual void ResetAndShow()
    {
        foreach(ChestUI chest in _chests)
        {
            chest.Reset();
        }

        _exitButton.gameObject.SetActive(false);
        _keysPanel.ResetKeys();
        _chestCounter = 0;
        _getMoreKeysButton.gameObject.SetActive(false);
        _continueButton.gameObject.SetActive(false);

        Show();
    }

    public void Show()
    {   
        gameObject.SetActive(true);
    }

    internal void ContinueClicked()
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Refills the keys but keeps the chest counter and the opened chests, so the special chance
    /// keeps growing; it cancels any pending button reveal.
    /// </summary>
    internal void ResetKeys()
    {
        if (_waitToShow != null)
            StopCoroutine(_waitToShow);
        _keysPanel.ResetKeys();
        _keysPanel.gameObject.SetActive(true);
        _continueButton.gameObject.SetActive(false);
        _getMoreKeysButton.gameObject.SetActive(false);
    }
}
