/*
 * Sends a plain-text mail to two recipients plus one copy, then prints the returned flag and
 * status.
 */
using System;
using SendGridManager;

(bool response, string info) = await new GeneralProcess().SendMail("Example", new[] { "ana@mail.example", "luis@mail.example" }, "Hello",
	"Sent through SendGridManager.", false, false, new string[0], false, new[] { "copy@mail.example" });
Console.WriteLine($"({response}, {info})");
