/*
 * Extends the Forms WebView with a bindable string Uri whose change handler assigns the new value
 * to Source, so setting Uri loads the page. It also holds one replaceable string callback that
 * InvokeAction runs and Cleanup clears.
 */
using System;
using Xamarin.Forms;

namespace EcoLimite.Classes;


public class HybridWebView : WebView
{
    public static readonly BindableProperty UriProperty = BindableProperty.Create(propertyName: "Uri", returnType: typeof(string), declaringType: typeof(HybridWebView), defaultValue: default(string),
        propertyChanged: (bindable, oldValue, newValue) => ((HybridWebView)bindable).Source = (string)newValue);

    public string Uri
    {
        get { return (string)GetValue(UriProperty); }
        set { SetValue(UriProperty, value); }
    }

    Action<string> action;

    public void RegisterAction(Action<string> callback)
    {
        action = callback;
    }

    public void Cleanup()
    {
        action = null;
    }

    public void InvokeAction(string data)
    {
        // Null data, or no registered callback, is ignored without error.
        if (action == null || data == null)
        {
            return;
        }
        action.Invoke(data);
    }
}
