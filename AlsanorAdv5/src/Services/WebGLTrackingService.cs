/*
 * Adapts the tracking service for WebGL: once game state is ready, it registers the default WebGL
 * provider, then sends a session-end event followed by a session-start event. AdjustInitialized is
 * overridden with an empty body.
 */
using Alsanor.Adv5.Core;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public class WebGLTrackingService : SBSTrackingService
    {
        public WebGLTrackingService()
        {
        }

        [Inject]
        public MetaStateService MetaStateService { private get; set; }

        public override void GameStateInitialized()
        {
            WebGLDefaultParameterProvider defaultParameterProvider = InjectionService.Inject(new WebGLDefaultParameterProvider());

            // Registered before base.GameStateInitialized runs, so the default fields are in place
            // for any event the base method sends.
            AddDefaultParameterProvider(defaultParameterProvider);
            
            base.GameStateInitialized();

            TrackSessionEnd();
            TrackSessionStart();
        }
        
        public override void AdjustInitialized() { }

        private void TrackSessionEnd()
        {
            IParameterProvider sessionEndParameterProvider = new WebGLSessionEndParameterProvider(MetaStateService.LastModifiedTimestamp());
            // Added only around this one Track call and removed right after, so the session-end
            // fields do not carry over into later events.
            AddDefaultParameterProvider(sessionEndParameterProvider);
            Track("send", null);
            RemoveDefaultParameterProvider(sessionEndParameterProvider);
        }

        private void TrackSessionStart()
        {
            WebGLSessionStartParameterProvider sessionStartParameterProvider = InjectionService.Inject(new WebGLSessionStartParameterProvider()); 

            AddDefaultParameterProvider(sessionStartParameterProvider);
            Track("pgr", null);
            RemoveDefaultParameterProvider(sessionStartParameterProvider);
        }
    }
}
