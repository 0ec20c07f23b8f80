/*
 * Runs the example Blazor app with interactive server rendering, registering ModalService per
 * scope so each circuit gets its own instance.
 */
using ErrorHandler.Example;
using Ishtar.Modals;
using Ishtar.Modals.Abstractions.Interfaces;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddScoped<IModalService, ModalService>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
