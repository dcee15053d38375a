/*
 * Keeps the card list as a static registry, using each card's index in the list as its ID in both
 * directions.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardHandler : MonoBehaviour
{
    public List<CardUpgrade> cards = new();
    public static CardHandler instance;
    private void Awake()
    {
        instance = this;  
    }

    internal CardUpgrade GetRandomCard()
    {
        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Count-1; an
        // empty list makes the indexing throw.
        return cards[Random.Range(0, cards.Count)];
    }
    internal int GetIDOfCard(CardUpgrade cardToGet)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            if(cards[i] == cardToGet)
            {
                return i;
            }
        }
        // Returns -1 when the card is not in the list; with duplicate entries, the first index
        // wins.
        return -1;
    }
    internal CardUpgrade GetCardWithID(int cardID)
    {
        return cards[cardID];
    }
}
