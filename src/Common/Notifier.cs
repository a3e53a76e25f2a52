/*
 * Sends exceptions to Bugsnag with optional string metadata. An AggregateException is split, and
 * each inner exception is sent separately with the same metadata. NotifiedException instances are
 * never sent.
 */
using Bugsnag;
using System;
using System.Collections.Generic;

namespace CymeRel.Common;
class NotifiedException : System.Exception
{    
}

internal class Notifier
{
    private readonly Client _bugsnag;

    public Notifier(string apiKey)
    {                
        _bugsnag = new Client(
            new Configuration
            {
                ApiKey = apiKey, 
                AppVersion = Constants.Version.ToString(), 
            });
    }

    public void Notify(Exception ex)
    {
        Notify(ex, new Dictionary<string, string>());
    }

    public void Notify(Exception ex, Dictionary<string, string> metadata)
    {
        if (ex is AggregateException a)
        {
            // Handle calls the lambda once per inner exception. Returning true marks each one
            // handled, so Handle does not rethrow, and nested aggregates recurse through Notify.
            a.Handle(x =>
            {
                Notify(x, metadata);
                return true;
            });
        }
        else
        {
            NotifyInternal(ex, metadata);
        }
    }

    private void NotifyInternal(Exception ex, Dictionary<string, string> metadata)
    {
        if (ex is NotifiedException)
        {
            return;
        }

        // The middleware runs as each report is built and copies every metadata pair into the
        // event.
        _bugsnag.Notify(ex, new Middleware(r => {
            // Every report is tagged with the current Veldalin user email, taken from the
            // controller at send time.
            r.Event.User = new Bugsnag.Payload.User { Id = Controller.Instance.VeldalinUserEmail };
            foreach (var (key, value) in metadata)
            {
                r.Event.Metadata[key] = value;
            }
        }));
    }
}
