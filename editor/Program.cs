// The editor: does the engine editor's part for the game's content tools (Tools/, PsdParser/) and no more. Each tool
// runs on the files named on the command line, as the editor's menu items run them on the files chosen there:
//   dotnet run --project editor -- import <psd folder> <target folder>   the island items' importer: each
//       <psd folder>/nonconnectables/<id>.psd gives its levels' PNGs in <target folder>/nonconnectables/<id>/ and its
//       item, placed on the grid with its level sprites (the items' configs are the game's bundled iso_items)
//   dotnet run --project editor -- validate <scene.psd>...                 the hidden-object scene validator
//   dotnet run --project editor -- layout <layout.json | template>         a layout file (or the built-in connectable
//       template) read as the layout tool reads it: its cells
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using strange.extensions.injector.impl;

public static class Program
{
    public static int Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : "")
        {
            case "import" when args.Length == 3:
                Import(args[1], args[2]);
                return 0;
            case "validate" when args.Length > 1:
                return args.Skip(1).Count(file => !Validate(file)) == 0 ? 0 : 1;
            case "layout" when args.Length == 2:
                Layout(args[1]);
                return 0;
            default:
                Console.WriteLine("usage: import <psd folder> <target folder> | validate <scene.psd>... | layout <layout.json | template>");
                return 2;
        }
    }

    private static void Import(string source, string target)
    {
        var binder = new InjectionBinder();
        var injection = new InjectionService(binder.injector);
        binder.Bind<InjectionService>().ToValue(injection);
        binder.Bind<Alsanor.Adv5.Tools.Service.ConfigService>().ToSingleton();
        binder.Bind<IsoItemFactory>().ToSingleton();
        var items = new IsoItemConfigService();
        var bundled = Path.Combine(AppContext.BaseDirectory, "Resources", "config", "iso_items.json");
        items.Init(JArray.Parse(File.ReadAllText(bundled))[0]["items"].ToObject<List<IsoItemConfig>>());
        binder.GetInstance<Alsanor.Adv5.Tools.Service.ConfigService>().IsoItemConfigService = items;

        var importer = injection.Inject(new NonConnectablesImporter());
        foreach (var id in importer.Import(source, target))
        {
            Console.WriteLine("imported " + id);
        }
        foreach (var item in importer.Items)
        {
            Console.WriteLine($"{item.view.gameObject.name}: size {item.IsoSize}, at {item.IsoOrigin}, sprites " +
                string.Join(", ", item.Sprites.Select(sprite => $"{sprite.texture.name} ({sprite.texture.width}x{sprite.texture.height}, pivot {sprite.pivot})")));
        }
        foreach (var file in Directory.GetFiles(target, "*.png", SearchOption.AllDirectories).OrderBy(file => file))
        {
            Console.WriteLine("wrote " + file);
        }
    }

    private static bool Validate(string file)
    {
        var validator = new HiddenObjectSceneValidator();
        var valid = validator.TryValidate(new ScenePSD(PSDExtensions.CreateGraph(PSDExtensions.CreateAndLoad(file))));
        Console.WriteLine($"{file}: {(valid ? "valid" : "refused")}");
        foreach (var message in validator.GetOutput())
        {
            Console.WriteLine("  " + message);
        }
        return valid;
    }

    private static void Layout(string file)
    {
        var layout = file == "template"
            ? new IsoLayout { FileName = "connectable template", JsonData = LayoutConnectableTemplate.ConnectableTemplate, IsConnectableTemplate = true }
            : new IsoLayout { FileName = Path.GetFileName(file), FilePath = file, JsonData = File.ReadAllText(file) };
        var cells = JsonConvert.DeserializeObject<List<IsoLayoutData>>(layout.JsonData);
        Console.WriteLine($"{layout.FileName}: {cells.Count} cells");
        foreach (var cell in cells)
        {
            Console.WriteLine($"  {cell.ItemId} at {cell.Position}, size {cell.GridSize}, level {cell.Level}");
        }
    }

    /// <summary>
    /// The editor's validator of a hidden-object scene file: its layers' names, and the objects of its scene group
    /// ("main"), each with its one item and hit layer, unique and large enough.
    /// </summary>
    public class HiddenObjectSceneValidator : SceneValidator
    {
        protected override bool Validate(ScenePSD psd)
        {
            ValidateLayerNames(psd.Graph);
            ValidateInteractablesInScene(psd.Graph.FindChild("main"));
            return !AnyErrors();
        }
    }
}
