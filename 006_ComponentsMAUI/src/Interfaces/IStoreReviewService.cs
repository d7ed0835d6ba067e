/*
 * Declares one asynchronous review request whose task yields a ReviewSystemModalStatus value.
 */
using Components.MAUI.Enums;

namespace Components.MAUI.Interfaces;

public interface IStoreReviewService
{
    Task<ReviewSystemModalStatus> RequestReviewAsync();
}
