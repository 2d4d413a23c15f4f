global using Component = Dorroza.Shell.Components.BaseComponent;
