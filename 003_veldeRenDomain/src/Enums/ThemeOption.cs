/*
 * Theme choices: follow the system, or force Light or Dark.
 */
namespace veldeRen.Domain.Enums;

public enum ThemeOption
{
    System,

    Light,

    Dark
}
