/*
 * Runs the consent popup as one coroutine. InitAndAwait wires the Accept button, fills the
 * localised texts, initialises and displays the popup and tracks that it was shown. It then waits
 * until OnAccept completes the shared WaitForCompletion, tracks the consent and hides the popup.
 * Each step starts only after the previous one has finished.
 */
using System.Collections.Generic;
using Alsanor.Adv5;
using Alsanor.Coroutines;
using System.Collections;
using Alsanor.Adv5.Core;

public class ConsentPopupController : Alsanor.Adv5.Core.PopupSceneController<ConsentPopupController, ConsentPopupRoot>
{
    WaitForCompletion waitForAccept;

    public IEnumerator InitAndAwait()
    {
        // A fresh waiter is created on every call, so an accept from an earlier run cannot release
        // this one. It must exist before the listener can fire OnAccept.
        waitForAccept = new WaitForCompletion();
        SceneRoot.ScrollRect.ApplyPlatformSettings();
        return Coroutines.Empty()
            .ContinueWith( () => AddListeners() )
            .ContinueWith( () => InitText() )
            .ContinueWith( () => Init() )
            .ContinueWith( () => Display( null ) )
            .ContinueWith( () => TrackPopupShown() )
            .ContinueWith( () => waitForAccept.Await() )
            .ContinueWith( () => TrackConsent() )
            .ContinueWith( () => HideAndAwait() );
    }

    protected override void AddListeners()
    {
        SceneRoot.AcceptButton.onClick.AddListener( OnAccept );
    }

    void InitText()
    {
		SceneRoot.ConsentTitleText.text = LocalisationService.GetText( "popup.gdpr.title" );
		SceneRoot.ConsentHeaderText.text = LocalisationService.GetText( "popup.gdpr.header" );
		SceneRoot.ConsentBodyText.text = LocalisationService.GetText( "popup.gdpr.body" );
		SceneRoot.ConsentFooterText.text = LocalisationService.GetText( "popup.gdpr.footer" );
		SceneRoot.AcceptButtonText.text = LocalisationService.GetText( "popup.gdpr.confirmation" );
    }

    void OnAccept()
    {
        waitForAccept.Complete();
    }

    /// <summary>
    /// Closing does nothing here, so the chain keeps waiting for Accept.
    /// </summary>
    protected override void OnCloseAction()
    {
    }

    void TrackPopupShown() 
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // Both events are sent as "ltp" with version "1.0". Action 0 marks the popup being shown
        // and action 1, in TrackConsent, marks consent being given.
        parameters[ "action" ] = 0;
        parameters[ "ltp_version" ] = "1.0";

        TrackingService.Track( "ltp", parameters );
    }

    void TrackConsent()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[ "action" ] = 1;
        parameters[ "ltp_version" ] = "1.0";

        TrackingService.Track( "ltp", parameters );
    }
}
