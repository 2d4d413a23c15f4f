global using Component = Dorroza.Shell.Components.Component;
