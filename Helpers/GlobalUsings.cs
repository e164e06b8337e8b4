// The program's namespaces see each other, as they did in the one assembly the files came from.
global using Helpers;
global using App.Settings;
global using App.Dialogs;
