<?xml version="1.0" encoding="utf-8"?>
<!-- UVGZ report: per UVGZ institution, every person's UVGZ code and insured income, with the total. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:variable name="messages" select="document('UvgzReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:call-template name="header"/>
    <xsl:call-template name="institution-report">
      <xsl:with-param name="kind" select="'UVGZ-LAAC'"/>
      <xsl:with-param name="code" select="'UVGZ-LAAC-Code'"/>
      <xsl:with-param name="fig1" select="'UVGZ-LAAC-Income'"/>
    </xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
