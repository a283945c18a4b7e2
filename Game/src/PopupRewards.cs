/*
 * Timed popup that plays resource flyoffs for a list of rewards once its show tweens finish. Each
 * flyoff starts after the delay that the earlier ones added up.
 */
using System.Collections.Generic;

public class PopupRewards : PopupTimed {
    #region Fields

    private List<PlayerResourceChangeData> m_rewards;
    #endregion

    public void show(List<PlayerResourceChangeData> rewards) {
        // The list is stored before showing because on_show_tweens_complete reads it.
        m_rewards = rewards;
        show(UIShowSource.Untracked);
    }

    #region PopupBase

    protected override void on_show_tweens_complete() {
        base.on_show_tweens_complete();
        float delay = 0;
        for (int i = 0; i < m_rewards.Count; i++) {
            delay += FlyoffManager.show_popup_resource_flyoffs(this, m_rewards[i], delay);
        }
    }
    #endregion
}
