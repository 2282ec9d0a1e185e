# The SMTP server of the tests and of the example, on 127.0.0.1:25 (Debian's python3-aiosmtpd).
# It requires STARTTLS, accepts only the login shop/secret, and keeps every message in a maildir.
# Mono's SmtpClient speaks TLS 1.0 only, which OpenSSL allows at security level 0.
# Usage: /usr/bin/python3 smtp_server.py MAILDIR CERTFILE KEYFILE
import ssl
import sys
import threading

from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(sys.argv[2], sys.argv[3])
context.set_ciphers("DEFAULT@SECLEVEL=0")


def authenticate(server, session, envelope, mechanism, auth_data):
    return AuthResult(success=(auth_data.login, auth_data.password) == (b"shop", b"secret"))


Controller(Mailbox(sys.argv[1]), hostname="127.0.0.1", port=25, tls_context=context,
           require_starttls=True, authenticator=authenticate).start()
threading.Event().wait()
