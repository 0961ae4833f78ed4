/*
 * Draws the payment's cost on start and again after each purchase through the inherited Display;
 * nothing is drawn while payment is unset.
 */
using UnityEngine;

namespace TalraTia.Tech.Items
{
    public class PaymentButton : PaymentPicker
    {

        public PaymentCurrency payment;

        private void Start()
        {
            Display();
        }

        private void Display()
        {
            if (payment != null)
            {
                Display(payment);
            }
        }

        public void Purchase()
        {
            payment.Purchase();
            Display();
        }
    }
}
