/*
 * Button view driven by the Facebook mediator. It exposes its context, the label text, and enabled
 * and visible switches, and raises onClick from OnLogin.
 */
namespace Alsanor.Futurama
{
  using System;
  using UnityEngine;
  using UnityEngine.UI;
  using Alsanor.Strange.Mediators;
  using TMPro;

  public class FacebookConnectButtonView : MediatableView, IFacebookConnectButtonView
  {
    public enum Context
    {
      Settings,
      Start,
      Inbox,
      Popup,
    }
    public event Action onClick
    {
      add
      {
        _onClick += value;
      }
   
      remove
      {
        _onClick -= value;
      }
    }
     
    /// <summary>
    /// When false, the mediator hides the button while the user is logged in.
    /// </summary>
    public bool useLogout;
    public TextMeshProUGUI loginButtonLabel;

    public Context context;

    private Button _button;

    public bool canLogout{get {return useLogout;}}

    public string loginButtonText 
    { 
      set
      {
        // The label may be unassigned, in which case the text is dropped.
        if(loginButtonLabel)
          loginButtonLabel.text = value;
      }
    }
    /// <summary>
    /// Toggles the Button component, so _button, fetched in Awake, must exist before any set.
    /// </summary>
    public bool isActive
    { 
      set
      {
        _button.enabled = value;
      }
    }

    public bool isVisible 
    { 
      set
      {
        gameObject.SetActive(value);
      }
    }

    protected override void Awake()
    {
      _button = GetComponent<Button>();
      isVisible = true;
      isActive = true;
      base.Awake();
    }

    private Action _onClick = () => {};
    
    public Context GetContext()
    {
      return context;
    }

    /// <summary>
    /// Forwards every press, whether for login or logout, to onClick; the mediator decides what to
    /// do.
    /// </summary>
    public void OnLogin()
    {
      _onClick();
    }
  }
}
