/*
 * Displays one resource amount, such as a reward, as an icon, an amount label, an optional VIP
 * label and a timer, and can launch flyoffs for it. populate stores the PlayerResourceDelta that
 * show_flyoffs later reads, so populate must be called first; with null data the object is hidden
 * and show_flyoffs returns 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetPlayerResourceDelta : MonoBehaviour
{
    /// <summary>
    /// Public lookup from resource type to icon sprite name; it also covers festival currencies and
    /// the VIP types.
    /// </summary>
    public static readonly Dictionary<PlayerResourceType, string> PLAYER_RESOURCE_SPRITE = new Dictionary<PlayerResourceType, string>()
	{
		{ PlayerResourceType.Invalid, string.Empty },

		{ PlayerResourceType.CrateKey,                   "IconCrateKey"                    },
		{ PlayerResourceType.CurrencyFestivalCapitalistHill, "IconCurrencyFestivalCapitalistHill"  },
		{ PlayerResourceType.CurrencyFestivalChristmas,  "IconCurrencyFestivalChristmas"   },
		{ PlayerResourceType.CurrencyFestivalEaster,     "IconCurrencyFestivalEaster"      },
		{ PlayerResourceType.CurrencyFestivalHalloween,  "IconCurrencyFestivalHalloween"   },
		{ PlayerResourceType.CurrencyFestivalMotoCity,   "IconCurrencyFestivalMotoCity"    },
		{ PlayerResourceType.CurrencyFestivalStPatricks, "IconCurrencyFestivalStPatricks"  },
		{ PlayerResourceType.CurrencyFestivalSummer,     "IconCurrencyFestivalSummer"      },
		{ PlayerResourceType.CurrencyFestivalSuperBowl,  "IconCurrencyFestivalSuperBowl"   },
		{ PlayerResourceType.CurrencyFestivalThanksgiving, "IconCurrencyFestivalThanksgiving"},
		{ PlayerResourceType.CurrencyFestivalValentines, "IconCurrencyFestivalValentines"  },
		{ PlayerResourceType.CurrencyGoldEmpire,         "IconCurrencyGoldEmpire"          },
		{ PlayerResourceType.CurrencyPremium,            "IconCurrencyPremium"             },
		{ PlayerResourceType.CurrencyPrestigeA,          "IconCurrencyPrestigeA"           },
		{ PlayerResourceType.CurrencyPrestigeB,          "IconCurrencyPrestigeB"           },
		{ PlayerResourceType.CurrencyPrestigeC,          "IconCurrencyPrestigeC"           },
		{ PlayerResourceType.CurrencySoftA,              "IconCurrencySoftA"               },
		{ PlayerResourceType.CurrencySoftB,              "IconCurrencySoftB"               },
		{ PlayerResourceType.CurrencySoftC,              "IconCurrencySoftC"               },
		{ PlayerResourceType.IncomeMultiplierA,          "IconIncomeMultiplierA"           },
		{ PlayerResourceType.IncomeMultiplierB,          "IconIncomeMultiplierB"           },
		{ PlayerResourceType.IncomeMultiplierC,          "IconIncomeMultiplierC"           },
		{ PlayerResourceType.TokenGachaBronze,           "IconTokenGachaBronze"            },
		{ PlayerResourceType.TokenGachaSilver,           "IconTokenGachaSilver"            },
		{ PlayerResourceType.TokenGachaGold,             "IconTokenGachaGold"              },
		{ PlayerResourceType.TokenFortuneWheel,          "IconTokenFortuneWheel"           },
		{ PlayerResourceType.TokenPrestige,              "IconTokenPrestige"               },
		{ PlayerResourceType.TokenProductCurrencySoft,   "IconTokenProductCurrencySoft"    },
		{ PlayerResourceType.TokenProfitBoost,           "IconTokenProfitBoost"            },
		{ PlayerResourceType.TokenQuest,                 "IconTokenQuest"                  },
		{ PlayerResourceType.TokenQuestRefresh,          "IconTokenQuestRefresh"           },
		{ PlayerResourceType.VIP,                        "IconVIP"                         },
		{ PlayerResourceType.VIPTime,                    "IconVIPTime"                     },
	};

	[SerializeField] private GameObject m_display_currency_festival;
	[SerializeField] private Transform m_flyoff_origin;
	[SerializeField] private UILabel m_label_amount;
	[SerializeField] private UILabel m_label_timer;
	[SerializeField] private UILabel m_label_vip;
	[SerializeField] private WidgetIcon2D m_widget_icon;
	/// <summary>
	/// When set, soft-currency amounts are shown as hours of maximum income instead of raw amounts.
	/// </summary>
	[SerializeField] private bool m_convert_to_hours;
	[SerializeField] private bool m_show_name;

	/// <summary>
	/// Data from the last populate call; it is null after populating with null.
	/// </summary>
	PlayerResourceDelta m_player_resource_delta;

    public void populate(RewardPlayerResource reward)
    {
        // A null reward hides the widget; otherwise its delta is forwarded.
        if (reward == null)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }

        populate(reward.PlayerResourceDelta);
    }

	public void populate(PlayerResourceDelta data, bool has_vip = false)
	{
        m_player_resource_delta = data;
        if (m_player_resource_delta == null)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }

        bool has_sprite = false;
        string sprite = string.Empty;

        PlayerResourceType player_resource_type = m_player_resource_delta.PlayerResourceType;

        // A type missing from the map leaves sprite null. The icon's visibility then follows
        // change_sprite's result, and the icon stays hidden when no icon is assigned.
        PLAYER_RESOURCE_SPRITE.TryGetValue(player_resource_type, out sprite);

        if (m_widget_icon != null)
        {
            has_sprite = m_widget_icon.change_sprite(sprite);
        }

        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(m_widget_icon, has_sprite);

        NGUITools.SetActive(m_label_vip, has_vip);
        // The amount label shows only when the VIP label is absent or was just hidden, so when
        // both exist exactly one of them is visible.
        NGUITools.SetActive(m_label_amount, m_label_vip == null ? true : !m_label_vip.gameObject.activeSelf);

        NGUITools.SetActive(m_display_currency_festival, PlayerResourceManager.is_currency_festival(player_resource_type));

        if (m_convert_to_hours && PlayerResourceManager.is_currency_soft(player_resource_type))
        {
            // Hours are the amount divided by max income per second × 3600, with the divisor at
            // least 1, then rounded by Math.Round, which rounds ties to even. Example: 7,200,000
            // at 1,000 per second gives 7,200,000 / 3,600,000 = 2, shown as "2 hrs"; the s is
            // added only above 1.
            double hours = Math.Round(m_player_resource_delta.Amount / Math.Max(1.0, BuildingManager.get_max_income_per_second(player_resource_type) * 3600.0));

            UIHelper.set_value(m_label_amount, string.Format("{0} hr{1}", hours.ToString("N0"), hours > 1.0 ? "s" : string.Empty));
        }
        else
        {
            // With m_show_name set, the delta is formatted with its name; otherwise only the
            // amount is shown, to two places and trimmed.
            UIHelper.set_value(m_label_amount, m_show_name ? StringDefinitions.build_string(m_player_resource_delta, 0, 2, true) : StringDefinitions.double_to_string(m_player_resource_delta.Amount, 2, true));
        }
		// The VIP label is filled even while hidden.
		UIHelper.set_value(m_label_vip,    m_player_resource_delta.Amount, 2, true);

		if (player_resource_type == PlayerResourceType.VIPTime)
		{
			// VIPTime amounts are treated as hours and converted to seconds for the timer, so 2
			// becomes 7200.
			UIHelper.set_timer(m_label_timer, m_player_resource_delta.Amount * 3600.0);
		}
	}

	/// <summary>
	/// Tokens, VIPTime and missing data launch nothing and return 0. Otherwise the result comes
	/// from FlyoffManager.show_popup_resource_flyoffs, starting at m_flyoff_origin or at this
	/// object's transform when no origin is assigned.
	/// </summary>
	public float show_flyoffs(float delay = 0.0f)
	{
		if (m_player_resource_delta == null || PlayerResourceManager.is_token(m_player_resource_delta.PlayerResourceType) || m_player_resource_delta.PlayerResourceType == PlayerResourceType.VIPTime) { return 0.0f; }

		return FlyoffManager.show_popup_resource_flyoffs(this, m_player_resource_delta, delay, m_flyoff_origin ?? transform);
	}
}
