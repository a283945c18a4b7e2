/*
 * Declares a FlyoffPlayerResource subtype that adds no members of its own.
 */
using UnityEngine;

public class FlyoffPopupCurrencySoft00 : FlyoffPlayerResource {
}
