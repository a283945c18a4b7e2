/*
 * Declares a FlyoffPlayerResource subtype that adds no members of its own.
 */
using UnityEngine;

public class FlyoffPopupCurrencyPrestige00 : FlyoffPlayerResource {
}
