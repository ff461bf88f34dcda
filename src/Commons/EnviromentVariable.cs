/*
 * Sets the API key environment variable for this process, then reads it back along with the host
 * variable to build a SendGrid client.
 */
using System;
using System.Threading.Tasks;
using SendGrid;

namespace SendGridManager.Commons
{
    //New Easy way to config a Enviroment Apikey Variable
    public class EnviromentVariable
    {
        public Task<SendGridClient> Configure()
        {
            Environment.SetEnvironmentVariable("ApiEmailProvekv3",
                "YOUR_SENDGRID_API_KEY");
            return Task.FromResult(new SendGridClient(Environment.GetEnvironmentVariable("ApiEmailProvekv3"), Environment.GetEnvironmentVariable("SendGridHost")));
        }
    }
}
