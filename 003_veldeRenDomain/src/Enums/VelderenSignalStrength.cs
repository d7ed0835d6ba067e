/*
 * Signal strength grades ordered by value: Lost 0, Weak 1, Strong 2.
 */
namespace veldeRen.Domain.Enums;

public enum VelderenSignalStrength
{
    Lost = 0,
    Weak = 1,
    Strong = 2
}
