/*
 * Autofac module registering the calendar plugin instance and a note reminder manager built on it.
 */
using Autofac;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using dralaVia.Mobile.Core.Calendars;

namespace dralaVia.Mobile.Core.Modules
{
    public class PluginsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            // CrossCalendars.Current is read once, when the module loads, and that object serves
            // every resolve.
            builder.RegisterInstance(CrossCalendars.Current).AsSelf().SingleInstance().AsImplementedInterfaces();
            builder.Register(b => new NoteReminderManager(b.Resolve<ICalendars>())).AsSelf().SingleInstance().AsImplementedInterfaces();
        }
    }
}
