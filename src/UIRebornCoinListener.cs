/*
 * Keeps a text showing the hero's current reborn coin total, refreshed on every add-coin event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRebornCoinListener : MonoBehaviour
{
    #region
    [SerializeField]Text txtRebornCoin;
    #endregion
    // Use this for initialization
    void Start()
    {
        HeroData.eventOnAddRebornCoin += OnRebornCoin;
        // A direct call with null sets the initial text, because the handler ignores its argument
        // and reads the live total.
        OnRebornCoin( null );
    }

    private void OnRebornCoin( BasicValue bv )
    {
        if( txtRebornCoin )
        {
            txtRebornCoin.text = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.rebornCoin.ToString();
        }
    }

    private void OnDestroy()
    {
        HeroData.eventOnAddRebornCoin -= OnRebornCoin;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
