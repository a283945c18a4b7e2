using UnityEngine;

/// <summary>
/// Base for popups that lay a list of products out over the widgets found directly under one
/// parent; subclasses supply the products through fetch_products.
/// </summary>
public abstract class PopupProducts : PopupBase {
    //--------------------------------------------------------------------------
    // Fields - serialized.

    [SerializeField] private Transform m_widget_product_parent;

    //--------------------------------------------------------------------------
    // Fields - runtime.

    protected         ProductBase[]       m_products;
    private           WidgetProductBase[] m_widgets_product;

    //--------------------------------------------------------------------------
    // Methods.


    protected virtual void fetch_widgets_product() {
        m_widgets_product =
            GameHelper.get_sorted_components_in_direct_children<WidgetProductBase>(m_widget_product_parent);
    }

    /// <summary>
    /// Widgets are fetched before products, so a subclass's fetch_products can rely on the widget
    /// list being current.
    /// </summary>
    protected virtual void refresh_widgets_product() {
        fetch_widgets_product();
        fetch_products();

        // Truthfully, this could be removed and replaced with just a direct look-up for the widget, since they're
        // probably sorted anyways. However, with this code, we allow for products to be removed and all the widgets to
        // be compressed in order.
        for (int i = 0, j = 0; i < m_widgets_product.Length; i++) {
            // j only advances when a widget accepts a product, so rejected or missing products
            // leave no gaps: the first N valid products fill the first N widgets and the rest are
            // hidden.
            if (ListExtensions.is_index_valid(m_products, j) && m_widgets_product[i].is_product_valid(m_products[j])) {
                m_widgets_product[i].populate(m_products[j++]);
            }
            else {
                NGUITools.SetActive(m_widgets_product[i], false);
            }
        }
    }

    protected override void on_show_start() {
        base.on_show_start();
        refresh_widgets_product();
    }

    /// <summary>
    /// The product list is rebuilt when the timer runs out, so offers that changed with time are
    /// shown again.
    /// </summary>
    protected override void on_timer_complete() {
        base.on_timer_complete();
        refresh_widgets_product();
    }

    //--------------------------------------------------------------------------
    // Methods - runtime.

    protected WidgetProductBase fetch_widget(ProductBase product) {
        if (product == null) {
            return null;
        }

        // Matches by reference against each widget's populated Data; a product never passed to
        // populate yields null.
        for (int i = 0; i < m_widgets_product.Length; i++) {
            var data = m_widgets_product[i].Data as ProductBase;
            if (data == product) {
                return m_widgets_product[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Makes the product widgets that the prefab would hold under the widget parent, named in
    /// order, until there are count of them.
    /// </summary>
    protected void create_widgets_product<T>(int count) where T : WidgetProductBase {
        for (int i = m_widget_product_parent.childCount; i < count; i++) {
            ResourceManager.create<T>(UIPrefabReferences.get_resource_id<T>(), m_widget_product_parent).name = i.ToString("00");
        }
    }

    //--------------------------------------------------------------------------
    // Abstract methods.

    protected abstract void fetch_products();
}
