/*
 * Declares starting and finishing a payment. Each is an async call with its own parameter and
 * result types.
 */
using System.Threading.Tasks;
using veldeRen.Domain.Models.Payments;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IPaymentsService
{
    Task<StartPaymentResult> Start(StartPaymentParameters parameters);

    Task<FinishPaymentResult> Finish(FinishPaymentParameters parameters);
}
